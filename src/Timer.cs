/*
 * Counts a static countdown, shared by every Timer, down each frame while it is positive and over
 * is unset, and writes it to timeText. At zero it clamps to 0, sets over, shows pointer.gameover
 * and calls OnFailed; nothing here clears over, so that happens once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static float gameTimer;
    public static bool over;

    public Text timeText;
    public Pointer pointer;

    void Update()
    {
        if (!over && gameTimer > 0)
        {
            gameTimer -= Time.deltaTime;
            if (gameTimer <= 0)
            {
                gameTimer = 0;
                over = true;
                pointer.gameover.SetActive(true);
                pointer.OnFailed();
            }
            showtime();
        }
    }

    public void reset()
    {
        showtime();
    }

    public void timetextreset()
    {
        gameTimer = 0;
        showtime();
    }

    void showtime()
    {
        int seconds = (int)gameTimer;
        // Whole seconds shown as minutes:seconds, so 125.7 seconds left shows 02:05.
        timeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
