/*
 * Runs a timed key-sequence minigame inside a trigger zone. While a collider with Movement stays
 * inside, OnTriggerStay locks it, starts the timers and checks key presses, while Update advances
 * the timers and applies a penalty when the time allowed per key runs out. A correct key advances
 * currentSequenceIndex; a wrong key or a timeout counts a penalty and restarts from the first key.
 * Finishing the sequence frees the player and deactivates the zone, and KeyImagePairs supplies the
 * button image for the current key.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


/// <summary>
/// Links a key code, stored as its int value, to the texture shown when that key is expected.
/// </summary>
[System.Serializable]
public class KeyImagePair
{
    public int value;
    public Texture2D sprite;

    public KeyImagePair(int value, Texture2D sprite)
    {
        this.value = value;
        this.sprite = sprite;
    }
}

public class Repair : MonoBehaviour
{
    [Header("Repair Parameters")]
    [SerializeField]
    [Tooltip("I comandi da premere per una sequenza valida")]
    private List<KeyCode> sequence;

    [SerializeField]
    [Range(0, 10)]
    [Tooltip("Valore massimo di tempo per eseguire il singolo tasto della sequenza.Serve per creare randomicità")]
    private float MaxSequenceTime;

    [SerializeField]
    [Range(0, 10)]
    [Tooltip("Valore minimo di tempo per eseguire il singolo tasto della sequenza.Serve per creare randomicità")]
    private float MinSequenceTime;

    [SerializeField]
    [Range(0, 10)]
    [Tooltip("Quanto tempo deve passare tra un input e l'altro, ovvero ogni quanto tempo un input è considerato valido.")]
    private float CaptureInputTimer;

    [SerializeField]
    [Tooltip("Il massimo di errori che si possono commettere per completare la sequenza")]
    private int MaxPenality;

    [Header("GUI")]
    [SerializeField]
    [Tooltip("Timeline Safe Color")]
    private Color Green;

    [SerializeField]
    [Tooltip("Timeline Hurry Up Color")]
    private Color Yellow;

    [SerializeField]
    [Tooltip("Timeline Danger Colors")]
    private Color Red;

    [SerializeField]
    [Range(0, 1)]
    [Tooltip("Timeline Threshold")]
    private float GreenThreshold;

    [SerializeField]
    [Range(0, 1)]
    [Tooltip("Timeline Threshold")]
    private float YellowThreshold;

    [SerializeField]
    [Range(0, 1)]
    [Tooltip("Timeline Threshold")]
    private float RedThreshold;


    [SerializeField]
    [Tooltip("The forground image slider")]
    private Image ForgroundImageSlider;

    [SerializeField]
    [Tooltip("This is used to give a visual output to user on how much time he has for pressing button")]
    private Slider Timeline;

    [SerializeField]
    [Tooltip("Button to press")]
    private Image ButtonImage;

    [SerializeField]
    [Tooltip("To generate automatic gui image")]
    private List<KeyImagePair> KeyImagePairs;

    [Header("Other")]

    [SerializeField]
    [Tooltip("ScriptableOBJ to get the player color automatically")]
    private PlayersParameters playersParameters;


    [SerializeField]
    private Text debug;

    /// <summary>
    /// Time since the timers were last reset; it is compared with sequenceTimer to detect a late
    /// press and drawn as the draining timeline.
    /// </summary>
    private float penalityTimer;
    /// <summary>
    /// Time since the last accepted input or reset; a press counts only once this exceeds
    /// CaptureInputTimer.
    /// </summary>
    private float inputTimer;

    private float sequenceTimer;

    private int penality;
    private int currentSequenceIndex;

    private bool startTimer = false;

    // Start is called before the first frame update
    void Start()
    {
        // Rolls the time allowed per key, and the timeline starts full at that value.
        sequenceTimer = Random.Range(MinSequenceTime, MaxSequenceTime);
        Timeline.maxValue = sequenceTimer;
        Timeline.value = Timeline.maxValue;

        // Runs after the inspector lists are loaded, so each image can later be found by its key
        // code.
        SetValueInKeyImagePair(sequence, ref KeyImagePairs);
    }

    private void OnTriggerStay(Collider other)
    {
        var movement = other.GetComponent<Movement>();

        if (!movement)
        {
            return;
        }


        startTimer = true;

        movement.isMovable =false;
        //se il tasto che premo è valido e 1 anche l'ultimo input è stato valido allora azzero tutto e proseguo con l'indice successivo 
        if (Input.GetKeyDown(sequence[currentSequenceIndex]) && inputTimer > CaptureInputTimer)   {
            ResetAllTimers();
            currentSequenceIndex++;
        }else if (Input.anyKeyDown && !Input.GetKeyDown(sequence[currentSequenceIndex]) && inputTimer > CaptureInputTimer)
        {
            // Any other key inside the window costs a penalty and restarts from the first key.
            ResetAllTimers();
            AddPenality();
            ResetSequence();
        }
        



        //se siamo arrivati al termine della sequenza attivo il punto di ripristino per il bot
        if (sequence.Count == currentSequenceIndex)
        {
            // The player is freed before the zone is deactivated.
            movement.isMovable = true;
            gameObject.SetActive(false);
        }

        UpdateGUI();
    }

    private void OnTriggerExit(Collider other)
    {
        var movement = other.GetComponent<Movement>();

        if (!movement)
        {
            return;
        }

        movement.isMovable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTimer)
        {
            //aggiorno il timer tra un inizio di sequenza e un'altro cosi come quello tra un'input e un'altro
            penalityTimer += Time.deltaTime;
            inputTimer += Time.deltaTime;
        }

        //controllo se sto considerando un input tardivo
        if (CheckIfPressedInTime())
        {
            // A true result means penalityTimer has passed sequenceTimer, so the press came too
            // late. Because AddPenality zeroes penalityTimer, the next penalty needs another full
            // interval.
            AddPenality();
            ResetSequence();
        }


        // Resets the index and timers and rolls a new time per key for the next run.
        if (sequence.Count == currentSequenceIndex)
        {
            currentSequenceIndex = 0;
            startTimer = false;
            ResetAllTimers();

            sequenceTimer = Random.Range(MinSequenceTime, MaxSequenceTime);
        }


        print("penality: " + penality);
        print("current Index: " + currentSequenceIndex);
        print("sequenceTimer: " + sequenceTimer);

    }

    private void SetImage(int currentKeycode)
    {
        // The lookup uses the key code's int value; if values repeat, the first matching pair
        // wins.
        if (currentSequenceIndex <= KeyImagePairs.Count && currentKeycode < sequence.Count)
        {
            var buttonTexture = GetSpriteByIndex(KeyImagePairs, (int)sequence[currentKeycode]);

            ButtonImage.sprite = Sprite.Create(buttonTexture, new Rect(0, 0, buttonTexture.width, buttonTexture.height), Vector2.zero);
            ButtonImage.color = playersParameters.colorPlayerOne;
        }
    }


    /// <summary>
    /// Se il valore della slider è maggiore della soglia verde del suo massimale allora il colore sarà verde,
    /// altrimenti oltre la soglia gialla sarà giallo.
    /// Rosso oltre la soglia rossa.
    /// </summary>
    private void SetSliderColor(Slider s, ref Image i)
    {
        // Thresholds are fractions of maxValue, checked from highest down. With max 4, Green 0.6,
        // Yellow 0.3 and Red 0, a value of 3 is green, 2 is yellow and 1 is red, while 0 matches
        // nothing and the color stays as it was.
        if(s.value > s.maxValue * GreenThreshold) 
        {        
            i.color = Green;
        }else if(s.value > s.maxValue * YellowThreshold)
        {
            i.color = Yellow;
        }else if(s.value > s.maxValue * RedThreshold)
        {
            
            i.color = Red;
        }
        
        print(s.maxValue * GreenThreshold);
    }

    private void UpdateGUI()
    {
        // The timeline drains as penalityTimer grows and refills whenever the timers reset.
        Timeline.value = Timeline.maxValue - penalityTimer;
        SetSliderColor(Timeline,ref ForgroundImageSlider);
        SetImage(currentSequenceIndex);
    }

    private void ResetAllTimers()
    {
        penalityTimer = inputTimer = 0f;
    }

    private void ResetSequence()
    {
        currentSequenceIndex = 0;
    }

    private bool CheckIfPressedInTime() 
    {
        return  (sequenceTimer < penalityTimer);
    }

    private void AddPenality()
    {
        penalityTimer = 0;
        penality ++;

        // Reaching MaxPenality only writes text here; the sequence keeps running.
        if(penality >= MaxPenality)
        {
            debug.text = "game over";
        }
        print("add a penality");
    }

    private void SetValueInKeyImagePair(List<KeyCode> keyCodes, ref List<KeyImagePair> keyImagePair)
    {
        // Values are overwritten by position only when both lists have the same length, so the
        // i-th pair's texture must belong to the i-th key. Otherwise the inspector values are
        // kept.
        if(keyCodes.Count == keyImagePair.Count)
        {
            for (int i = 0; i < keyCodes.Count; i++)
            {
                keyImagePair[i].value = (int)keyCodes[i];
            }
        }
        
    }

    private Texture2D GetSpriteByIndex(List<KeyImagePair> keyImagePairs,int value)
    {
        for (int i = 0; i < keyImagePairs.Count; i++)
        {
            if(keyImagePairs[i].value == value)
            {
                return keyImagePairs[i].sprite;
            }
        }

        // Null is returned when no pair holds that key value.
        return null;
    }
}
