using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Timer : MonoBehaviour
{
    float timer = 0.0f;
    /// <summary>
    /// MaxTime is never read here, so the clock keeps counting past it.
    /// </summary>
    public float MaxTime = 120f;
    float minutes;
    float seconds;

    TextMeshProUGUI timerText;
    // Start is called before the first frame update
    void Start()
    {
        timerText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Seconds and minutes are floored, e.g. 125.7s shows "02:05".
        seconds = Mathf.Floor(timer % 60);
        minutes = Mathf.Floor(timer / 60);

        timerText.text = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));

    }
}
