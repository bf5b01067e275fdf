/*
 * Runs a five-day login reward streak kept in PlayerPrefs. Awake loads the saved day index and
 * last claim date, gathers the dailybonus children, and calls myStart through daily. myStart
 * decides from today's date whether a gift is available and redraws every item. GetGift passes the
 * current day to the reward callback, advances and wraps the index, stamps the claim time and
 * saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dailygiftcontroller : MonoBehaviour {
    public carselection carselection;
    public AudioSource source;
	public DateTime lastgiftdatetime;
    public int dayscount;
    public string daytext = "DAY 1";
    public string gifttext = String.Empty;

    private int maxdaycount;
    private bool canusergetgift;
    /// <summary>
    /// Receives the zero-based index of the claimed day. myStart replaces it only when given a
    /// non-null callback.
    /// </summary>
    public Action<int> onuserwantgift;
    public GA_FREE_Demo02 D;
    List<dailybonus> items;
	/*=======================================================*/
	private void Awake()
	{
		load ();
        // Must run before daily(), because myStart ends in setinfos, which reads items.
        items = new List<dailybonus>(transform.GetComponentsInChildren<dailybonus>());
        daily ();
        if (canusergetgift)
        {
            D.OnButton_UpperEdge1();
        }
    }


	private void save()
	{
		PlayerPrefs.SetInt ("dayscount",this.dayscount);
		// Only the date survives this string, which is enough because myStart compares .Date
		// values only.
		PlayerPrefs.SetString ("lastgiftdatetime",lastgiftdatetime.ToLongDateString());
	}

	private void load()
	{
		this.dayscount = PlayerPrefs.GetInt ("dayscount");
		// With no saved date, lastgiftdatetime stays default(DateTime). That matches neither
		// yesterday nor today, so myStart restarts at day 0 with a gift available.
		if (PlayerPrefs.HasKey ("lastgiftdatetime")) 
		{
			lastgiftdatetime = DateTime.Parse( PlayerPrefs.GetString ("lastgiftdatetime"));
		}
	}


    void setinfos()
    {
        for (int i = 0; i < items.Count; i++)
        {
            short state = 0;
            // State 1 marks the claimable day, 2 the days already claimed, and 0 the rest. For
            // example, with five items, dayscount 2 and a gift available, the states are 2, 2, 1,
            // 0, 0.
            if (dayscount == i && canusergetgift) 
            {
                state = 1;
            }
            else if (dayscount > i )
            {
                state = 2;
            }
            items[i].setinfo(this,string.Format("{0} {1}" ,i + 1 ,daytext) , string.Format("{0} {1}", (i + 1) * 100,gifttext) , state);
        }
    }

    public void myStart(Action<int> callback, int maxdayscount = 5)
    {
        if (callback != null)
        {
            onuserwantgift = callback;
        }
        maxdaycount = maxdayscount;

        // Last claim was yesterday, so the streak continues.
        if (DateTime.Now.AddDays(-1).Date == lastgiftdatetime.Date)
        {
            canusergetgift = true;
            D.OnButton_UpperEdge1();
        }
        else
        {
            if (DateTime.Now.Date == lastgiftdatetime.Date)
            {
                canusergetgift = false;
            }
            else
            {
                // A gap of more than a day since the last claim restarts the streak.
                dayscount = 0;
                canusergetgift = true;
            }


        }

        setinfos();
        
    }

    void callstart()
    {
    }

    internal void GetGift()
    {
        if (canusergetgift)
        {
            if (onuserwantgift != null)
            {
                onuserwantgift(this.dayscount);
            }

            this.dayscount++;
            // The index wraps at maxdaycount. With 5, claiming day 4 awards 500, then the index
            // goes to 5 and resets to 0.
            if (dayscount == this.maxdaycount)
            {
                dayscount = 0;
            }

            lastgiftdatetime = DateTime.Now;
            canusergetgift = false;
        }
        // Saves and redraws even when no gift was available.
        save();

        setinfos();
    }
	

    public void daily()
    {
        myStart(day =>
        {
            // Days 0 to 4 add (day + 1) * 100 to totalScore and play the sound. Any other index
            // adds nothing.
            switch (day)
            {

                case 0:
                    Debug.Log("10 gold");
                    PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 100);
                    source.Play();
                    break;
                case 1:
                    Debug.Log("20 gold");
                    PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 200);
                    source.Play();
                    break;
                case 2:
                    Debug.Log("30 gold");
                    PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 300);
                    source.Play();
                    break;
                case 3:
                    Debug.Log("40 gold");
                    PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 400);
                    source.Play();
                    break;
                case 4:
                    Debug.Log("50 gold");
                    PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 500);
                    source.Play();
                    break;
            }

        }, 5);
    }
}
