using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var cameraObj = Camera.main;
        // Copies the main camera's facing and up, so it stays flat to the screen.
        transform.LookAt(transform.position + cameraObj.transform.rotation * Vector3.forward,
        cameraObj.transform.rotation * Vector3.up);
    }
}
