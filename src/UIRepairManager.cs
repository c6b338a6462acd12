using System.Collections.Generic;
using UnityEngine;

public class UIRepairManager : MonoBehaviour
{
    public GameObject[] Terminals;
    public Color[] Colors;

    List<int> availableColors;
    List<int> availableTerminals; 

    [Header("Timer")]
    [SerializeField][Range(0, 60)] public float MainTimerMin;
    [SerializeField][Range(0, 60)] public float MainTimerMax;
    float mainTimerLimit;

    //variables;
    float mainTimer;
    string leftPlayerTag;
    string rightPlayerTag;
    // Start is called before the first frame update
    void Start()
    {
        // The spawn interval is drawn only once, so every emergency comes after the same delay.
        mainTimerLimit = UnityEngine.Random.Range(MainTimerMin, MainTimerMax);

        availableColors = new List<int>();
        for (int i = 0; i < Colors.Length; i++)
        {
            availableColors.Add(i);
        }

        availableTerminals = new List<int>();
        for (int i = 0; i < Terminals.Length; i++)
        {
            availableTerminals.Add(i);
        }
    }
    
    void Update()
    {
        mainTimer += Time.deltaTime;

        if (mainTimer >= mainTimerLimit)
        {
            SpawnEmergency();
            mainTimer = 0;
        }
    }

    void SpawnEmergency()
    {
        // Nothing frees a terminal or a colour, so once they are all in use no emergency is added.
        if (availableColors.Count < 2 || availableTerminals.Count == 0) return;
        Debug.Log("Before");
        for(int i = 0; i < availableColors.Count; i++)
        {
            Debug.Log(availableColors[i]); 
        }
        int leftIndex;
        Color leftColor;

        // Colours are drawn without replacement, so each spawn uses up two.
        leftIndex = UnityEngine.Random.Range(0, availableColors.Count);
        leftColor = Colors[availableColors[leftIndex]];
        // Removing the left pick first stops the right pick from choosing the same colour.
        availableColors.RemoveAt(leftIndex);
        Debug.Log("Left index: " + leftIndex);

        int rightIndex;
        Color rightColor;

        rightIndex = UnityEngine.Random.Range(0, availableColors.Count);
        rightColor = Colors[availableColors[rightIndex]];
        availableColors.RemoveAt(rightIndex);
        Debug.Log("Right index: " + rightIndex);

        Debug.Log("After");
        for (int i = 0; i < availableColors.Count; i++)
        {
            Debug.Log(availableColors[i]);
        }

        // Terminals are drawn the same way, so a terminal holds one emergency at a time.
        int terminalIndex = UnityEngine.Random.Range(0, availableTerminals.Count);
        

        TerminalController currTerminalController = Terminals[availableTerminals[terminalIndex]].GetComponent<TerminalController>();
        availableTerminals.RemoveAt(terminalIndex);

        currTerminalController.SetLeftLight(leftColor);
        currTerminalController.SetRightLight(rightColor);
    }
}
