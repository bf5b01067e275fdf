/*
 * Sells a bus for 3000 coins taken from the saved "totalScore". A purchase deducts the coins and
 * saves "buy" as 1. Update then unlocks the select and next buttons every frame while that flag is
 * set, so the unlock carries across sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class Purchase_Item : MonoBehaviour
{
    public GameObject Purchasepanel;
    public GameObject LessBalancePanel;
    public GameObject buybtn;
    public Button Selectbtn;
    public GameObject btnNext;
    public GameObject highlighter1;
    public GameObject highlighter2;

    public carselection car;

    void Update()
    {
        if(PlayerPrefs.GetInt("buy") == 1)
        {
            buybtn.SetActive(false);
            Selectbtn.interactable = true;
            btnNext.GetComponent<Button>().interactable = true;
        }
        
    }
    public void buy()
    {
        int coins = PlayerPrefs.GetInt("totalScore");
        // With 3500 coins, 500 is saved back and the purchase goes through; with 2999, only the
        // low-balance panel is shown.
        if(coins >= 3000)
        {
            Purchasepanel.SetActive(true);
            buybtn.SetActive(false);
            Selectbtn.interactable = true;
            coins -= 3000;
            PlayerPrefs.SetInt("totalScore", coins);
            Invoke("wait", 3f);
            PlayerPrefs.SetInt("buy", 1);

            car.select2();

        }
        else
        {
            LessBalancePanel.SetActive(true);
            Invoke("wait", 1.5f);
        }
    }

    /// <summary>
    /// Hides the purchase confirmation panel; it is called through Invoke by name, so renaming it
    /// breaks those calls.
    /// </summary>
    void wait()
    {
        Purchasepanel.SetActive(false);
    }


}
