/*
 * Awake stores the latest instance in the static Instance field; ShowUnityAds calls
 * Advertisement.Show.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowUnityAds()
    {
        Advertisement.Show();
    }
}
