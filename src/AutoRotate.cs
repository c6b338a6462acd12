using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField]
    [Range(0f,100f)]
    public float RotateSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes RotateSpeed degrees per second around Z.
        transform.Rotate(0,0,RotateSpeed * Time.deltaTime);
    }
}
