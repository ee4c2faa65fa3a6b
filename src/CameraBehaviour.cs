using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    public Transform target;
    public float xOffset = 0.0f;
    public float zOffset = 0.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Height is kept from the camera itself, so only x and z follow the target.
        transform.position = new Vector3(target.position.x+xOffset, transform.position.y, target.position.z + zOffset);
    }
}
