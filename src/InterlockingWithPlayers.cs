/*
 * Pulls two joints of differing gender together. A trigger contact from a non-owner collider
 * carrying this component records the other joint and a direction toward it. Each frame, Update
 * then moves and turns the owner toward that joint until near the end of the configured durations,
 * after which one side stays pinned for InterlockDuration. All progress lives in timers and flags
 * that ResetLerp clears on contact and on exit, and clearing OtherPlayer is what stops Update.
 */
using UnityEngine;

public class InterlockingWithPlayers : MonoBehaviour
{

    [SerializeField]
    [Tooltip("Lerp position tra i due player")]
    private float LerpMovementDuration;

    [SerializeField]
    [Tooltip("Durata bind tra i due player")]
    private float InterlockDuration;

    [SerializeField]
    [Tooltip("Lerp rotation tra i due player")]
    private float LerpRotationDuration;

    [SerializeField]
    [Tooltip("Clamp rotazione")]
    private float RotationThreshold;

    [SerializeField]
    [Tooltip("Clamp posizione")]
    private float MovementThreshold;

    [SerializeField]
    private Sex gender;

    /// <summary>
    /// Read by the other joint's trigger handler, so only joints with differing values bind.
    /// </summary>
    public Sex Gender 
    { 
        get
        {
            return gender;
        } 
    }

    [SerializeField]
    private GameObject owner;

    private float timer;
    private float interlockTimer;
    private float fractionMovement;
    private float fractionRotation;

    /// <summary>
    /// Either 0 or 1, written by this joint or by the one it touched; only the side holding 0 does
    /// the final snap and flip.
    /// </summary>
    [HideInInspector]
    public int indexMovementInfluence;

    private bool CanRotate;
    private bool CanMove;
    private bool SetOpposite;

    private GameObject OtherPlayer;
    private Collider OtherJointCollider;

    private Vector3 MidwayPoint;



    private void ResetLerp()
    {
        
        timer = 0;
        interlockTimer = 0;
        
        fractionMovement = 0;
        fractionRotation = 0;

        // Setting SetOpposite to true lets the one-time flip happen again after each new contact.
        CanRotate = CanMove = SetOpposite = true;

        OtherJointCollider = null;

        OtherPlayer = null;

        MidwayPoint = Vector3.zero;

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == owner) { return; }

        var otherInterlock = other.GetComponent<InterlockingWithPlayers>();

        if(!otherInterlock) { return; }

        if (otherInterlock.Gender == gender) { return; }

        ResetLerp();


        // Random.Range with int arguments excludes the maximum, so this is 0 or 1 and the partner
        // always gets the other value.
        indexMovementInfluence = Random.Range(0, 2);
        otherInterlock.indexMovementInfluence = indexMovementInfluence == 0 ? 1 : 0; //Se l'indice è 0 l'altro per forza deve essere 1 e viceversa


        OtherPlayer = other.gameObject;

        OtherJointCollider = other;

        // This is a unit direction from the owner to the other joint, not a position; it becomes
        // the look target for the rotation below.
        MidwayPoint = OtherPlayer.transform.position - owner.transform.position;
        MidwayPoint.Normalize();
        //look rotation del punto medio trovato

        Debug.Log("can");
    }

    private void OnTriggerStay(Collider other)
    {

        if (OtherPlayer == null ) { return; }
        
    }

    /// <summary>
    /// Any collider leaving clears the pairing, so Update stops at its first check.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        ResetLerp();
    }

    private void Update()
    {
        if (OtherPlayer == null) { return; }


        timer += Time.deltaTime;

        // Both fractions keep growing with no cap and are scaled by deltaTime below. At 60 fps,
        // with LerpMovementDuration 2 and timer 1, the lerp factor is 0.5 × 0.0167, about 0.008 of
        // the remaining distance.
        fractionMovement = timer / LerpMovementDuration;
        fractionRotation = timer / LerpRotationDuration;


        //Movimento e rotazione per una durata discreta
        if (CanMove)
        {
            var otherPos = OtherPlayer.transform.position;

            owner.transform.position = Vector3.Lerp(owner.transform.position, OtherJointCollider.transform.position, fractionMovement * Time.deltaTime);

            // Movement ends once the remaining time drops under MovementThreshold. With duration 2
            // and threshold 0.1, that happens when timer passes 1.9, and a lerp factor of 1 lands
            // exactly on the target.
            if (LerpMovementDuration - timer < MovementThreshold)
            {
                CanMove = false;
                owner.transform.position = Vector3.Lerp(owner.transform.position, OtherJointCollider.transform.position, 1);
            }

        }


        //Movimento e rotazione smoothed
        if (CanRotate)
        {

            var rot = Quaternion.LookRotation(MidwayPoint, Vector3.up);

            owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, rot, fractionRotation * Time.deltaTime);


            Debug.DrawLine(owner.transform.position, owner.transform.position + MidwayPoint);
            if (LerpRotationDuration - timer < RotationThreshold)
            {
                CanRotate = false;
                // A 180 degree step covers any angle between two rotations, so this copies the
                // other joint's rotation outright.
                owner.transform.rotation = Quaternion.RotateTowards(owner.transform.rotation, OtherJointCollider.transform.rotation, 180);
            }

        }

        //Se si sono mossi e ruotati per il tempo definito allora sono legati e non possono piu muoversi.
        if (!CanMove && !CanRotate)
        {

            interlockTimer += Time.deltaTime;

            

            // Once InterlockDuration has passed, every frame returns here and leaves the pose as
            // it was last set.
            if (interlockTimer > InterlockDuration)
            {
                return;
            }

            //aggiustamenti finali randomici per dare quell'aria piu fumettistica ai due attacchi
            if (indexMovementInfluence == 0)
            {

                owner.transform.position = OtherJointCollider.transform.position;

                if (SetOpposite)
                {
                    SetOpposite = false;
                    // This runs once per contact, and the 180 degree limit lets it reach the
                    // inverse rotation in a single step.
                    owner.transform.rotation = Quaternion.RotateTowards(owner.transform.rotation,Quaternion.Inverse(owner.transform.rotation),180);
                }
                
            }
            
        }

    }
}
