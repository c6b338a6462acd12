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
        Debug.Log("Before");
        for(int i = 0; i < availableColors.Count; i++)
        {
            Debug.Log(availableColors[i]); 
        }
        int leftIndex;
        Color leftColor;

        // Colours are drawn without replacement, so each spawn uses up two, and the spawn after
        // the list runs out throws.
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

        // availableTerminals is never shrunk, so the same terminal can be picked again; the index
        // also assumes the list still matches Terminals one to one.
        int terminalIndex = UnityEngine.Random.Range(0, availableTerminals.Count);
        

        TerminalController currTerminalController = Terminals[terminalIndex].GetComponent<TerminalController>();

        currTerminalController.SetLeftLight(leftColor);
        currTerminalController.SetRightLight(rightColor);
    }
}
