/*
 * Shows a two-minute countdown as mm:ss, taking the remaining time as 120 seconds minus the
 * elapsed frame time on each frame.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI timerTEXT;
    private float countdownDuration = 120f;
    private float elapsedTime = 0f;
    private int seconds;
    private int minutes;

    void Update()
    {
        elapsedTime += Time.deltaTime;

        // Example: 45.5 s elapsed leaves 74.5, floored to 1 minute and 14 seconds and shown as
        // 01:14.
        seconds = Mathf.FloorToInt((countdownDuration - elapsedTime) % 60);
        minutes = Mathf.FloorToInt((countdownDuration - elapsedTime) / 60);

        timerTEXT.text = string.Format("{0:00}:{1:00}", minutes, seconds);


    }
}
