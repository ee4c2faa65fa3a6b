using UnityEngine;

public class ParticleBehaviour : MonoBehaviour
{
    public float timeSinceActivated;
    public float timeActive = 3.5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        // Reactivating the object restarts its lifetime, so it can be reused instead of recreated.
        timeSinceActivated = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeSinceActivated < timeActive)
        {
            timeSinceActivated += Time.deltaTime;
        }
        else
        {
            // Only deactivates; ZSpell relies on this to allow the next cast.
            gameObject.SetActive(false);
        }
    }
}
