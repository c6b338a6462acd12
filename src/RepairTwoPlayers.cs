/*
 * Runs a two-player repair station. GenerateSequence shuffles a button order and a player index
 * table, derives two required colours from them and shows those colours on the terminal lights.
 * While at least two players are inside and one of them has a required colour, OnTriggerStay
 * registers up to two players of different colours in the shared CheckerContemporanity. Once that
 * component reports both ready, the players are frozen and must press each button of the sequence
 * together, one step per capture window. A miss or a timeout restarts the sequence. Update runs
 * the deadline clock; when the deadline runs out, health drops and the combo is cancelled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class RepairTwoPlayers : MonoBehaviour
{
    [Header("Repair Parameters")]
    [SerializeField][Tooltip("I comandi da premere per una sequenza valida")]
    List<int> sequence;
    [SerializeField] int[] ArraySequence = new int[] { 0, 1, 2, 3 };
    /// <summary>
    /// Together with MinSequenceTime this bounds the random deadline. Their inspector ranges (10–50
    /// and 51–100) keep the minimum below the maximum.
    /// </summary>
    [SerializeField][Range(51, 100)][Tooltip("Valore massimo di tempo per eseguire tutta la sequenza .Serve per creare randomicità")]
    float MaxSequenceTime;
    [SerializeField][Range(10, 50)][Tooltip("Valore minimo di tempo per eseguire tutta la sequenza .Serve per creare randomicità")]
    float MinSequenceTime;
    /// <summary>
    /// Seconds both players have to press the current button, measured by inputTimer.
    /// </summary>
    [SerializeField][Range(0, 10)][Tooltip("Quanto tempo deve passare tra un input e l'altro, ovvero ogni quanto tempo un input è considerato valido.")]
    float CaptureInputTimer;
    [SerializeField][Tooltip("Il massimo di errori che si possono commettere per completare la sequenza")]
    int MaxPenality;
    /// <summary>
    /// Read as a percentage: a value of 10 removes 0.1 from HealthBarLogic.Instance.Value.
    /// </summary>
    [SerializeField] float damageValue = 10;

    /// <summary>
    /// The asset that GetColor reads.
    /// </summary>
    [SerializeField] PlayersParameters dataObj;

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
    [SerializeField][Tooltip("ScriptableOBJ to get the player color automatically")]
    PlayersParameters playersParameters;
    [SerializeField]
    Text debug;
    /// <summary>
    /// Seconds since the last reset. It drives the deadline check and the slider.
    /// </summary>
    float penalityTimer;
    /// <summary>
    /// Seconds since the last accepted step. It only advances while startTimer is set.
    /// </summary>
    float inputTimer;
    float sequenceTimer;
    int penality;
    /// <summary>
    /// Position in the sequence. Reaching sequence.Count means the sequence is complete.
    /// </summary>
    int currentSequenceIndex;
    int countPlayerInside;
    bool startTimer;
    /// <summary>
    /// Starts true. ResetSequence and completion clear it, and every stay step clears or sets it
    /// again from CheckerContemporanity.arePressed.
    /// </summary>
    bool startSequence = true;

    public GameObject[] players;

    /// <summary>
    /// The two required colours. A slot holding transparent black counts as empty for AddColor.
    /// </summary>
    public Color[] neededColor;
    [SerializeField] InputManager inputManager;

    /// <summary>
    /// Shared across stay calls. It holds the two registered players and the arePressed flag that
    /// starts a combo.
    /// </summary>
    [SerializeField][Tooltip("MANAGER")] CheckerContemporanity checkerContemporanity;

    /// <summary>
    /// A permutation of 0 to 3 that maps sequence entries to player colour slots.
    /// </summary>
    private int[] playersIndex;

    public TerminalController TerminalCtrl;

    public void GenerateSequence()
    {
        ShufflerUtil.ShuffleArray(ArraySequence, 30);
        ShufflerUtil.ShuffleArray(playersIndex, 30);

        sequence = ArraySequence.ToList();

        // Clearing first lets AddColor fill both slots again. Without it, both slots would stay
        // full and keep the old colours.
        RemoveColors(neededColor);

        int leftIndex = UnityEngine.Random.Range(0, 2);
        // Example: with sequence [2,0,3,1] and playersIndex [1,3,0,2], the required colours are
        // those of player indices 0 and 1. Both arrays are permutations, so the two colours always
        // come from different slots.
        AddColor(neededColor, GetColor(playersIndex[sequence[0]]));
        
        int rightIndex = UnityEngine.Random.Range(2, 4);
        AddColor(neededColor, GetColor(playersIndex[sequence[1]]));

        // The first required colour goes to the left light and the second to the right.
        TerminalCtrl.SetLeftLight(GetColor(playersIndex[sequence[0]]));
        TerminalCtrl.SetRightLight(GetColor(playersIndex[sequence[1]]));
    }
    void Start()
    {
        sequenceTimer = UnityEngine.Random.Range(MinSequenceTime, MaxSequenceTime);
        players = new GameObject[4];
        playersIndex = new int[] { 0, 1, 2, 3 };
        // This replaces any serialized value, so the sequence always holds the indices 0 to 3.
        ArraySequence = new int[] { 0, 1, 2, 3 };
        neededColor = new Color[2];

        // The arrays above must exist first, because GenerateSequence shuffles playersIndex and
        // fills neededColor.
        GenerateSequence();

        Timeline.maxValue = sequenceTimer;
        Timeline.value = Timeline.maxValue;
    }
    private void OnTriggerEnter(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        if (other.gameObject != this && !IsGameobjectAlreadyInside(players, other.gameObject))
        {
            AddPlayer(players, other.gameObject);
        }

        if (other.gameObject != this && IsGameobjectAlreadyInside(players, other.gameObject))
        {
            countPlayerInside++;
            obj.collideWithRepair = true;
        }

    }
    private void OnTriggerStay(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        PlayerInformation obj1 = null, obj2 = null;
        if (countPlayerInside >= 2 && IsColorInside(neededColor, obj.Color))
        {
            // The first qualifying player becomes playerOne. Only a player whose colour differs
            // from playerOne's can become playerTwo.
            if(checkerContemporanity.playerOne == null)
            {
                checkerContemporanity.playerOne = other.gameObject;
            }
            if (checkerContemporanity.playerOne != null)
            {
                obj1 = checkerContemporanity.playerOne.GetComponent<PlayerInformation>();
            }

            if (checkerContemporanity.playerTwo == null && obj1.Color != obj.Color)
            {
                checkerContemporanity.playerTwo = other.gameObject;
            }
            if (checkerContemporanity.playerTwo != null)
            {
                obj2 = checkerContemporanity.playerTwo.GetComponent<PlayerInformation>();
            }

            // Objects without Movement stop here, before any input is read.
            Movement move = other.GetComponent<Movement>();

            if (!move) return;
            // CheckerContemporanity sets arePressed once both registered players report
            // isRepairable. While it stays set, each stay step freezes this player and keeps the
            // input clock running.
            if (checkerContemporanity.arePressed)
            {
                move.isMovable = false;
                print("START COMBO");
                startTimer = true;
                startSequence = true;
            }
            // With no active combo, the player's movement is restored and input is ignored.
            if (!startSequence)
            {
                move.isMovable = true;
                return;
            }

            Debug.Log(currentSequenceIndex);
            //leggi input dei due
            bool b1 = false, b2 = false;

            // Input is read only when both players are registered. Otherwise b1 and b2 stay false,
            // and only the timeout branch can fire.
            if (obj1 != null && obj2 != null)
            {
                b1 = inputManager.input_status[obj1.PlayerIndex].ButtonStatus[sequence[currentSequenceIndex]];
                b2 = inputManager.input_status[obj2.PlayerIndex].ButtonStatus[sequence[currentSequenceIndex]];
                print("Read input");
            }

            // Example with CaptureInputTimer 2: if both press at 1.2 s, the step advances and the
            // clock restarts. If 2.1 s pass without both pressing, the index returns to 0. One
            // player pressing alone inside the window changes nothing.
            if (b1 && b2 && inputTimer < CaptureInputTimer)
            {
                inputTimer = 0;
                currentSequenceIndex++;
                print("button pressed");
            }
            else if ((b1 || b2) && inputTimer > CaptureInputTimer)
            {
                inputTimer = 0;
                ResetSequence();
            }

            else if (inputTimer > CaptureInputTimer)
            {

                inputTimer = 0;
                ResetSequence();
            }
            

            // On completion, movement is restored, the combo flag and clocks are cleared, and a
            // new deadline and a new sequence are drawn.
            if (sequence.Count == currentSequenceIndex)
            {
                move.isMovable = true;
                checkerContemporanity.arePressed = false;
                ResetSequence();
                ResetAllTimers();
                startTimer = false;
                sequenceTimer = UnityEngine.Random.Range(MinSequenceTime, MaxSequenceTime);
                Timeline.maxValue = sequenceTimer;
                GenerateSequence();
                startSequence = false;
                int rand = UnityEngine.Random.Range(0, 2);
                AddColor(neededColor, GetColor(playersIndex[rand]));
                rand = UnityEngine.Random.Range(2, 4);
                AddColor(neededColor, GetColor(playersIndex[rand]));
                print("Sequence COMPLETE");
            }
        }

    }
    private void OnTriggerExit(Collider other)
    {
        PlayerInformation obj = other.GetComponent<PlayerInformation>();

        if (!obj) return;

        Movement movement = other.GetComponent<Movement>();

        if (!movement) return;

        // The leaving player can move again, even if it left mid-combo.
        movement.isMovable = true;
        obj.collideWithRepair = false;
        countPlayerInside--;
    }
    void Update()
    {
        penalityTimer += Time.deltaTime;

        if (startTimer)
        {
            inputTimer += Time.deltaTime;
        }

        // When the deadline passes, AddPenality zeroes elapsed time, so the same deadline length
        // starts over from now.
        if (CheckIfPressedInTime())
        {
            print("TIME IS OVER");
            AddPenality();
            ResetSequence();
            // Damage is applied once per expired deadline.
            HealthBarLogic.Instance.Value -= damageValue / 100;
            // This cancels the combo on the next stay step until CheckerContemporanity sets the
            // flag again.
            checkerContemporanity.arePressed = false;

        }



        // OnTriggerStay zeroes the index when it completes the sequence, and it stops the combo
        // clock and draws the next deadline there itself.
        if (sequence.Count == currentSequenceIndex)
        {
            currentSequenceIndex = 0;
            startTimer = false;
            ResetAllTimers();
            sequenceTimer = UnityEngine.Random.Range(MinSequenceTime, MaxSequenceTime);
        }

        print("current Index: " + currentSequenceIndex);
        print("sequenceTimer: " + sequenceTimer);
        UpdateGUI();



    }
    private void SetImage(int currentKeycode)
    {

    }
    /// <summary>
    /// Same threshold order as in the one-player station: green, then yellow, then red. A value at
    /// or below the red fraction keeps the last colour.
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
        SetSliderColor(Timeline, ref ForgroundImageSlider);
        SetImage(currentSequenceIndex);

    }
    /// <summary>
    /// Only the clocks are zeroed here. Callers that want a new deadline draw it themselves.
    /// </summary>
    private void ResetAllTimers()
    {
        penalityTimer = inputTimer = 0;

    }
    /// <summary>
    /// The loop stops at the first empty slot. AddPlayer fills slots from the start, so no stored
    /// player lies after it. Every recorded player gets its movement back, including players that
    /// already left.
    /// </summary>
    private void ResetSequence()
    {
        startSequence = false;
        currentSequenceIndex = 0;

        for (int i = 0; i < players.Length; i++)
        {
            if (!players[i])
            {
                return;
            }
            players[i].GetComponent<Movement>().isMovable = true;
        }
    }
    private bool CheckIfPressedInTime()
    {
        return sequenceTimer < penalityTimer;
    }

    /// <summary>
    /// Zeroing elapsed time restarts the current deadline.
    /// </summary>
    private void AddPenality()
    {
        penalityTimer = 0;

        if (CheckIfPressedInTime())
        {
            GenerateSequence();
        }

        print("add a penality");
    }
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
    /// Stores the object in the first empty slot. It does nothing when all four slots are taken.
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
    /// Fills the first slot equal to transparent black. The colour is dropped when both slots are
    /// already full.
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
    /// <summary>
    /// Every entry is reset to the default Color, transparent black, which AddColor treats as
    /// empty. A null array is ignored.
    /// </summary>
    private void RemoveColors(Color[] colors)
    {
        if (colors == null) return;
        System.Array.Clear(colors, 0, colors.Length);
        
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
    /// Writes the key codes into the pairs by position, only when both lists have the same length.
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
    /// Returns the texture of the first pair with a matching value, or null.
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
    /// Indices 0 to 3 map to dataObj's four colours. Anything else falls back to player one's
    /// colour.
    /// </summary>
    Color GetColor(int index)
    {
        switch (index)
        {
            case 0: return dataObj.colorPlayerOne;
            case 1: return dataObj.colorPlayerTwo;
            case 2: return dataObj.colorPlayerThree;
            case 3: return dataObj.colorPlayerFour;
        }
        return dataObj.colorPlayerOne;
    }

}
