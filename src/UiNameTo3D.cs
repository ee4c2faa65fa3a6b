using UnityEngine;
using UnityEngine.UI;

public class UiNameTo3D : MonoBehaviour
{
    public Text nameUI3D;

    // Update is called once per frame
    void Update()
    {
        // A point behind the camera still yields a screen position, so the label can appear
        // mirrored.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        nameUI3D.transform.position = pos;
    }
}
