/*
 * Runs a single-player repair station on a trigger volume. A deadline is drawn at random between
 * MinSequenceTime and MaxSequenceTime. Update adds elapsed time against it while a slider drains
 * and changes colour. The trigger callbacks record each player object that enters and keep a count
 * of those inside. While the count is at least one, a player in the trigger whose repair button
 * reads true plays a sound, flags its repair animation and restarts the clock with a new deadline.
 * If the deadline passes first, Update logs a failure and restarts the clock the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RepairOnePlayer : MonoBehaviour
{
    [Header("Repair Parameters")]
    [SerializeField][Range(0, 100)][Tooltip("Valore massimo di tempo per eseguire tutta la sequenza .Serve per creare randomicità")]
    float MaxSequenceTime;
    [SerializeField][Range(0, 10)][Tooltip("Valore minimo di tempo per eseguire tutta la sequenza .Serve per creare randomicità")]
    float MinSequenceTime;
    [SerializeField][Tooltip("ScriptableOBJ to get the player color automatically")]
    PlayersParameters playersParameters;
    [Header("GUI")]
    [SerializeField][Tooltip("Timeline Safe Color")]
    Color Green;
    [SerializeField][Tooltip("Timeline Hurry Up Color")]
    Color Yellow;
    [SerializeField][Tooltip("Timeline Danger Colors")]
    Color Red;
    [SerializeField][Range(0f, 1f)][Tooltip("Timeline Threshold")]
    float GreenThreshold;
    [SerializeField][Range(0f, 1f)][Tooltip("Timeline Threshold")]
    float YellowThreshold;
    [SerializeField][Range(0f, 1f)][Tooltip("Timeline Threshold")]
    float RedThreshold;
    [SerializeField][Tooltip("The forground image slider")]
    Image ForgroundImageSlider;
    [SerializeField][Tooltip("This is used to give a visual output to user on how much time he has for pressing button")]
    Slider Timeline;
    [SerializeField][Tooltip("Button to press")]
    Image ButtonImage;

    [Header("Other")]
    [SerializeField]
    Text debug;
    /// <summary>
    /// Seconds since the last reset. It is compared against sequenceTimer and subtracted from the
    /// slider maximum.
    /// </summary>
    float penalityTimer;
    /// <summary>
    /// Current deadline in seconds, drawn again on every reset.
    /// </summary>
    float sequenceTimer;
    /// <summary>
    /// Raised on every entry of an object with PlayerInformation. It is lowered on exit only when
    /// the object also has a Movement component.
    /// </summary>
    int countPlayerInside;
    bool startTimer;

    /// <summary>
    /// Four slots, filled in entry order by AddPlayer. Entries are not removed on exit, so an
    /// object that leaves and comes back is not stored a second time.
    /// </summary>
    GameObject[] players;

    SoundOption audio;
    AudioSource audioSourceComponent;
    [SerializeField] InputManager inputManager;

    void Start()
    {
        sequenceTimer = UnityEngine.Random.Range(MinSequenceTime, MaxSequenceTime);
        players = new GameObject[4];
        // SoundOption on the same GameObject. OnTriggerStay asks it to play "Repair".
        audio = GetComponent<SoundOption>();
        audioSourceComponent = GetComponent<AudioSource>();
        if (audio)
        {
            print("i have audio");
        }

        // ResetAllTimers sets the slider range again with each new deadline.
        Timeline.maxValue = sequenceTimer;
        Timeline.value = Timeline.maxValue;
    }
    private void OnTriggerEnter(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        // The first entry stores the object in a free slot, so the check below then finds it.
        // Every entry, re-entries included, raises the count once. If all four slots already hold
        // other objects, a fifth object is neither stored nor counted.
        if (other.gameObject != this && !IsGameobjectAlreadyInside(players, other.gameObject))
        {
            AddPlayer(players, other.gameObject);
        }

        if (other.gameObject != this && IsGameobjectAlreadyInside(players, other.gameObject))
        {
            countPlayerInside++;
            // Cleared again in OnTriggerExit.
            obj.collideWithRepair = true;
        }

    }
    /// <summary>
    /// Runs for each collider inside on every physics step. Each step in which the player's repair
    /// button reads true counts as a repair.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        if (countPlayerInside >= 1)
        {

            int index = obj.PlayerIndex;

            // input_status is indexed by the player's own PlayerIndex, so only the player standing
            // in the trigger can repair here.
            if (inputManager.input_status[index].ButtonRepair)
            {
                
                Debug.Log("Repaired fom player");

                // The sound is not requested again while this object's AudioSource is still
                // playing.
                if (!audioSourceComponent.isPlaying)
                {
                    audio.PlaySound("Repair");
                }

                obj.TriggerRepairAnim = true;                
                // A repair draws a fresh deadline and zeroes elapsed time, so the slider refills.
                ResetAllTimers();
            }

        }

    }
    private void OnTriggerExit(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        Movement movement = other.GetComponent<Movement>();

        // Objects without Movement leave here, so they never lower the count.
        if (!movement) return;

        obj.collideWithRepair = false;
        countPlayerInside--;
    }
    void Update()
    {
        penalityTimer += Time.deltaTime;


        // Example: with a deadline of 7.5, the check is true once elapsed time reaches 7.6. The
        // failure path then zeroes elapsed time and draws a new deadline.
        if (CheckIfPressedInTime())
        {
            AddPenality();
            ResetAllTimers();
            Debug.Log("Repair failed");
        }

        // Runs after any reset, so the slider reflects the new deadline in the same frame.
        UpdateGUI();



    }
    private void SetImage(int currentKeycode)
    {

    }
    /// <summary>
    /// Example with maxValue 10 and thresholds 0.6, 0.3 and 0: a value of 7 gives green, 5 gives
    /// yellow and 2 gives red. A value of 0 or below matches no branch, so the image keeps its last
    /// colour.
    /// </summary>
    private void SetSliderColor(Slider s, ref Image i)
    {
        if (s.value > s.maxValue * GreenThreshold)
        {
            i.color = Green;

        }
        else if (s.value > s.maxValue * YellowThreshold)
        {
            i.color = Yellow;
        }
        else if (s.value > s.maxValue * RedThreshold)
        {
            i.color = Red;
        }
        //tweakable -> edit threshold variables
        print(s.maxValue * GreenThreshold);
    }
    private void UpdateGUI()
    {
        // The slider drains by elapsed time against the current deadline.
        Timeline.value = Timeline.maxValue - penalityTimer;
        // The slider value is set before the colour is chosen, because SetSliderColor reads it.
        SetSliderColor(Timeline, ref ForgroundImageSlider);

    }
    /// <summary>
    /// Timeline.value is left alone here. The next UpdateGUI recomputes it from the new maximum and
    /// the zeroed elapsed time.
    /// </summary>
    private void ResetAllTimers()
    {
        penalityTimer = 0;
        sequenceTimer = UnityEngine.Random.Range(MinSequenceTime, MaxSequenceTime);
        Timeline.maxValue = sequenceTimer;

    }

    /// <summary>
    /// True only after the deadline has passed. The test is strict, so elapsed time exactly equal
    /// to the deadline still counts as in time.
    /// </summary>
    private bool CheckIfPressedInTime()
    {
        return sequenceTimer < penalityTimer;
    }

    private void AddPenality()
    {
        print("add a penality");
    }
    /// <summary>
    /// Compares each slot with the object using Unity's equality. Empty slots never match a live
    /// object.
    /// </summary>
    private bool IsGameobjectAlreadyInside(GameObject[] players, GameObject gameObject)
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == gameObject)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the object in the first empty slot. When no slot is empty, nothing is stored and
    /// nothing is reported.
    /// </summary>
    private void AddPlayer(GameObject[] players, GameObject gameObject)
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == null)
            {
                players[i] = gameObject;
                return;
            }
        }
    }

    /// <summary>
    /// A slot counts as empty when it equals transparent black, which is what a new Color array
    /// holds. A real colour that is transparent black is therefore overwritten too. With no empty
    /// slot, the colour is dropped.
    /// </summary>
    private void AddColor(Color[] colors, Color color)
    {
        Color empty = new Color(0, 0, 0, 0);

        for (int i = 0; i < colors.Length; i++)
        {
            if (colors[i] == empty)
            {
                colors[i] = color;
                return;
            }
        }
    }
    private void RemoveColors(Color[] colors)
    {
        colors = new Color[2];
    }
    /// <summary>
    /// Linear scan. It returns false for an empty array.
    /// </summary>
    private bool IsColorInside(Color[] colors, Color color)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            if (colors[i] == color)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Pairs codes with entries by position, and only when both lists have the same length.
    /// Otherwise nothing changes.
    /// </summary>
    private void SetValueInKeyImagePair(List<KeyCode> keyCodes, ref List<KeyImagePair> keyImagePair)
    {
        if (keyCodes.Count == keyImagePair.Count)
        {
            for (int i = 0; i < keyCodes.Count; i++)
            {
                keyImagePair[i].value = (int)keyCodes[i];
            }
        }
    }
    /// <summary>
    /// Returns the texture of the first pair whose value matches, or null when none does.
    /// </summary>
    private Texture2D GetSpriteByIndex(List<KeyImagePair> keyImagePairs, int value)
    {
        for (int i = 0; i < keyImagePairs.Count; i++)
        {
            if (keyImagePairs[i].value == value)
            {
                return keyImagePairs[i].sprite;
            }
        }

        return null;
    }
    /// <summary>
    /// Indices 0 to 3 map to the four colour slots. Any other index falls back to player one's
    /// colour.
    /// </summary>
    Color GetColor(int index)
    {
        switch (index)
        {
            case 0: return playersParameters.colorPlayerOne;
            case 1: return playersParameters.colorPlayerTwo;
            case 2: return playersParameters.colorPlayerThree;
            case 3: return playersParameters.colorPlayerFour;
        }
        return playersParameters.colorPlayerOne;
    }

}
