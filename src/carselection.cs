/*
 * Drives a two-vehicle selection screen. Each select method shows one vehicle's model, image and
 * bus object, records the choice in the static busno and in the "truckSelected" preference, and
 * toggles the buy and Next buttons. The second vehicle can be taken only when the "buy" preference
 * is 1. Back re-applies the view for whichever car is currently active.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class carselection : MonoBehaviour
{
    public GameObject[] cars;
    public GameObject[] cars2;
    /// <summary>
    /// Static so other code can read the chosen vehicle without a reference to this screen; Start,
    /// select1 and select2 set it to 1 or 2.
    /// </summary>
    public static int busno;
    public GameObject btnNext;
    public GameObject btnbuy;
    public GameObject img;
    public GameObject img2;
    public GameObject bus1;
    public GameObject bus2;
    int i;
    /// <summary>
    /// Each load of this screen resets the choice to the first vehicle, in busno and in the saved
    /// preference alike.
    /// </summary>
    private void Start()
    {
        PlayerPrefs.SetInt("truckSelected", 1);
        busno = 1;
        bus1.SetActive(true);
    }
    public void Back()
    {
        if (cars[0].activeInHierarchy)
        {
            cars[0].SetActive(true);
            cars[1].SetActive(false);
            img.SetActive(true);
            img2.SetActive(false);
            btnbuy.SetActive(false);
            bus1.SetActive(true);
            bus2.SetActive(false);

        }
        else if (cars[1].activeInHierarchy)
        {
            // With the second car showing, an owned second vehicle keeps its view, and an unowned
            // one makes the screen fall back to the first vehicle.
            if (PlayerPrefs.GetInt("buy") == 1)
            {
                cars[0].SetActive(false);
                cars[1].SetActive(true);
                img2.SetActive(true);
                img.SetActive(false);
                btnbuy.SetActive(true);
                bus2.SetActive(true);
                bus1.SetActive(false);
            }
            else
            {
                cars[0].SetActive(true);
                cars[1].SetActive(false);
                img.SetActive(true);
                img2.SetActive(false);
                btnbuy.SetActive(false);
                bus1.SetActive(true);
                bus2.SetActive(false);
            }

        }
    }

    public void select1()
    {
        busno = 1;
        PlayerPrefs.SetInt("truckSelected", 1);
        cars[0].SetActive(true);
        cars[1].SetActive(false);
        img.SetActive(true);
        img2.SetActive(false);
        btnNext.GetComponent<Button>().interactable = true;
        btnbuy.SetActive(false);
        bus2.SetActive(false);
        bus1.SetActive(true);

    }

    public void select2()
    {
        busno = 2;
        bus2.SetActive(true);
        bus1.SetActive(false);
        cars[1].SetActive(true);
        cars[0].SetActive(false);
        img.SetActive(false);
        img2.SetActive(true);
        img.SetActive(false);
        
        // truckSelected becomes 2 only once the vehicle is owned. Otherwise it keeps its previous
        // value even though busno is already 2, and Next stays disabled until the player buys.
        if (PlayerPrefs.GetInt("buy") == 1)
        {
            PlayerPrefs.SetInt("truckSelected", 2);
            btnbuy.SetActive(false);
            btnNext.GetComponent<Button>().interactable = true;
        }
        else
        {
            btnbuy.SetActive(true);
            btnNext.GetComponent<Button>().interactable = false;
        }

    }

  
    /// <summary>
    /// Writes a separate "car" preference, independent of busno and "truckSelected".
    /// </summary>
    public void Car_1()
    {
        PlayerPrefs.SetInt("car", 1);
    }
    public void Car_2()
    {
        PlayerPrefs.SetInt("car", 2);
    }
}
