/*
 * Fills a UI slider over loadingTime seconds and logs an ad marker once at each of two progress
 * points. When the bar is full, it loads the scene chosen by stageno.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLoadingBar : MonoBehaviour
{
    public float loadingTime;
    public Slider loadingBar;
    public Text percent;
    float time;
    string stage;

    /// <summary>
    /// Each flag keeps its ad log from firing more than once.
    /// </summary>
    bool ads, ads_1;
    public int stageno;
    void Start()
    {
        loadingBar.value = 0;
        time = loadingTime;
    }

    void Update()
    {
        if (loadingBar.value <= 1)
        {
            // Adding deltaTime/loadingTime each frame fills a 0–1 bar in loadingTime seconds.
            loadingBar.value += 1 / loadingTime * Time.deltaTime;
            if (loadingBar.value > 0.05f && ads == false)
            {
                ads = true;
                Debug.Log("Ad");
            }
            if (loadingBar.value > 0.4f && ads_1 == false)
            {
                ads_1 = true;
                Debug.Log("Ad");
            }
            // Exact equality works because the slider clamps its value to its maximum.
            if (loadingBar.value == 1)
            {
                // A stageno outside 1 to 3 loads no scene.
                if(stageno == 1)
                {
                    Application.LoadLevel("Stage_1");
                }
                if (stageno == 2)
                {
                    Application.LoadLevel("Stage_2");
                }
                if (stageno == 3)
                {
                    Application.LoadLevel("Stage_3");
                }
                
            }
            percent.text = loadingBar.value.ToString("0%");
        }
    }
}
