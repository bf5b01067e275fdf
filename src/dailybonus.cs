using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One streak day of the daily gift; state 1 = claimable today, 2 = claimed, 0 = still ahead.
/// </summary>
public class dailybonus : MonoBehaviour
{
    public Text daytext;
    public Text amounttext;
    public Button claimbtn;
    public GameObject claimed;

    dailygiftcontroller controller;

    public void setinfo(dailygiftcontroller controller, string day, string amount, short state)
    {
        this.controller = controller;
        daytext.text = day;
        amounttext.text = amount;
        claimbtn.interactable = state == 1;
        claimed.SetActive(state == 2);
    }

    public void claim()
    {
        controller.GetGift();
    }
}
