/*
 * Moves one player each frame from its slot in the shared input manager, relative to the main
 * camera's horizontal facing, and plays a step sound. Three short raycasts then push the player
 * back from nearby Player or Wall objects. All of this runs only while isMovable is true, which
 * Repair turns off during a repair.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    private float movementSpeed = 5.0f;

    public bool isMovable = true;

    public InputManager inputManager;
    [SerializeField] public int PlayerIndex;

    [SerializeField] private float raycastLength = 30.0f;

    PlayerInput myInput;


    SoundOption audio;
    AudioSource audioSourceComponent;

    void Start()
    {
        audio = GetComponent<SoundOption>();
        audioSourceComponent = GetComponent<AudioSource>();
        if (audio)
        {
            print("i have audio");
        }
    }

    private void FixedUpdate() {
    }

    void Update()
    {
        // PlayerIndex must be a valid index into input_status.
        myInput = inputManager.input_status[PlayerIndex];

        if(isMovable){
        float hInput = myInput.HorizontalAxis;
        float vInput = myInput.VerticalAxis;

            RaycastHit hit;

            if(hInput != 0 || vInput != 0)
            {
                // The sound only starts when the AudioSource is idle, so steps don't restart every
                // frame.
                if(!audioSourceComponent.isPlaying)
                {
                    audio.PlaySound("Step");
                }

            //movo il personaggio in base alla camera
            var cameraObj = Camera.main;
           
            var cameraForward = cameraObj.transform.forward;
            var cameraRight = cameraObj.transform.right;

            // Flattening and renormalizing keeps motion on the ground plane at full speed whatever
            // the camera's pitch: a forward of (0, -0.707, 0.707) becomes (0, 0, 1). Diagonal
            // input still adds two unit vectors, giving a length of about 1.41.
            cameraForward.y = 0f;
            cameraRight.y = 0f;

            cameraForward.Normalize();
            cameraRight.Normalize();

            var direzione = cameraForward * vInput + cameraRight * hInput;
            transform.position += direzione * movementSpeed * Time.deltaTime;
            transform.LookAt(direzione + transform.position, Vector3.up);

            Debug.DrawLine(transform.position, transform.position + (transform.forward * 10f), Color.red);
        }

        // The forward probe reaches raycastLength. A hit tagged Player or Wall closer than 0.5
        // pushes the player 0.5 back along the opposite of the ray.
        if (Physics.Raycast(transform.position,transform.forward,out hit,raycastLength)){

            if (hit.transform.tag == "Player" || hit.transform.tag == "Wall"){


                if(Vector3.Magnitude(transform.position - hit.point) < 0.5f)
                {

                   transform.position -= transform.forward * 0.5f;


                }

            }

        }

        // The side probes reach 3 units to the right and 2 to the left, using the same 0.5 push
        // rule.
        if (Physics.Raycast(transform.position,transform.right,out hit,3)){

            if (hit.transform.tag == "Player" || hit.transform.tag == "Wall"){

                if(Vector3.Magnitude(transform.position - hit.point) < 0.5f)
                {

                   transform.position -= transform.right * 0.5f;


                }

            }

        }


        if (Physics.Raycast(transform.position,-transform.right,out hit,2)){

            if (hit.transform.tag == "Player" || hit.transform.tag == "Wall"){

                if(Vector3.Magnitude(transform.position - hit.point) < 0.5f)
                {

                   transform.position -= -transform.right * 0.5f;


                }

            }

        }


        }


    }
}
