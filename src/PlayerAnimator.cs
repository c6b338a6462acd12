/*
 * Drives the Animator from the same player input that Movement reads. IsMoving follows any nonzero
 * axis, and IsRepairing is on while the player is repairable and locked in place, or for one pass
 * when TriggerRepairAnim is raised.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    public Movement myMovement;
    public PlayerInformation myInformation;
    public Animator myAnimator;

    SoundOption audio;
    AudioSource audioSourceComponent;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<SoundOption>();
        audioSourceComponent = GetComponent<AudioSource>();
        if (audio)
        {
            print("i have audio");
        }
    }

    // Update is called once per frame
    void Update()
    {
        var input_status = myMovement.inputManager.input_status;
        var playerIndex = myMovement.PlayerIndex;
        PlayerInput playerInput = input_status[playerIndex];

        if (playerInput.HorizontalAxis != 0 || playerInput.VerticalAxis != 0)
        {
            myAnimator.SetBool("IsMoving",true);
        }
        else
        {
            myAnimator.SetBool("IsMoving",false);
        }

        // TriggerRepairAnim is cleared at once, so on its own it holds IsRepairing for just this
        // frame. The Repair sound only starts if the source is idle.
        if ((myInformation.isRepairable && !myMovement.isMovable) || myInformation.TriggerRepairAnim)
        {
            myInformation.TriggerRepairAnim = false;
            myAnimator.SetBool("IsRepairing",true);

            if(!audioSourceComponent.isPlaying){
                audio.PlaySound("Repair");
            }
        }
        else
        {
            myAnimator.SetBool("IsRepairing",false);
        }
    }
}
