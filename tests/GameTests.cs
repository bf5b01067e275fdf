/*
 * Tests that run the game headlessly and check what it shows and saves. The constructor points
 * PlayerPrefs at a temporary file and deletes it, resets Store.answersPaid, captures the console
 * in a StringWriter and calls Game.Start, so each test begins from empty saves with its log
 * captured. Tests send commands through Do, find objects by name with Find and Shown, and assert
 * on component fields, on saved PlayerPrefs values, or on how often a message appears in the
 * captured log through Count. Dispose restores the real console.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the screens that the console start builds, with typed commands, from cleared
// PlayerPrefs, and reads what a player would see or what the game saves.
public class GameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        // The variable has to be set before the delete, because PlayerPrefs.file reads it on each
        // access; deleting first would remove PlayerPrefs.txt in the working folder instead.
        // File.Delete does not throw when the file is missing.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
        File.Delete(PlayerPrefs.file);
        // The flag is static, so a test that sets it true would otherwise leak into the next one;
        // StorePurchasesTakeEffectOnlyWhenPaid expects it to start false.
        Store.answersPaid = false;
        // Redirecting before Game.Start means that messages logged while starting up are captured
        // and counted as well.
        Console.SetOut(output);
        Game.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Game.Do(line);
        }
    }

    static GameObject Find(string name)
    {
        // The first object with a matching name wins; null when there is none, which tests use to
        // check that something was removed or not yet created.
        return Engine.objects.FirstOrDefault(o => o.name == name);
    }

    static bool Shown(string name)
    {
        // A missing object counts as not shown, the same as an inactive one or one under an
        // inactive parent.
        return Find(name)?.activeInHierarchy == true;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, "expected " + expected + ", got " + actual);
    }

    int Count(string logged)
    {
        // The argument is a regular expression matched against everything logged since the test
        // began.
        return Regex.Matches(output.ToString(), logged).Count;
    }

    [Fact]
    public void LoadingBarFillsInItsTimeThenAsksForTheStage()
    {
        Do("load Loading");
        var percent = Find("Percent").GetComponent<Text>();
        // After 3.9 seconds the bar should be at 0.95 to 0.99 with no Player yet; 0.2 seconds more
        // (4.1 in all) should bring 100% and the Stage_1 request, so the bar is expected to fill
        // between those two times.
        Do("wait 3.9");
        Assert.InRange(Find("LoadingBar").GetComponent<Slider>().value, 0.95f, 0.99f);
        Assert.Null(Find("Player"));
        Do("wait 0.2");
        Assert.Equal("100%", percent.text);
        Assert.Contains("screen: Stage_1", output.ToString());
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void SecondVehicleIsTakenIntoPlayOnlyOnceBought()
    {
        Do("select2");
        Assert.False(Find("NextButton").GetComponent<Button>().interactable);
        Assert.True(Shown("BuyButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("truckSelected"));

        Do("Back");
        Assert.True(Shown("Vehicle1Panel"));
        Assert.False(Shown("Vehicle2Panel"));

        // Setting buy to 1 marks the second vehicle as owned; selecting it again should then
        // enable Next and save 2.
        PlayerPrefs.SetInt("buy", 1);
        Do("select2");
        Assert.True(Find("NextButton").GetComponent<Button>().interactable);
        Assert.Equal(2, PlayerPrefs.GetInt("truckSelected"));
        Assert.Equal(2, carselection.busno);
    }

    [Fact]
    public void BuyingTheSecondVehicleCosts3000Coins()
    {
        // 2999 is one coin short of the 3000 price, so the low-balance panel is expected and
        // nothing changes; with 3500 the purchase leaves 3500 - 3000 = 500.
        PlayerPrefs.SetInt("totalScore", 2999);
        Do("select2", "buy");
        Assert.True(Shown("LessBalancePanel"));
        Assert.Equal(2999, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("buy"));

        PlayerPrefs.SetInt("totalScore", 3500);
        Do("buy");
        Assert.Equal(500, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy"));
        Assert.Equal(2, PlayerPrefs.GetInt("truckSelected"));
        Assert.True(Shown("PurchasePanel"));
        Assert.False(Shown("BuyButton"));
        Do("wait 3.1");
        Assert.False(Shown("PurchasePanel"));
    }

    [Fact]
    public void DailyGiftPaysOnceADayAndKeepsTheStreakOnlyFromYesterday()
    {
        // The gift panel sits at the origin while a gift is due and is expected to be raised by
        // 1000 after claiming and reloading the menu.
        Near(Vector3.zero, Find("DailyGift").transform.position);
        Do("claim");
        Assert.Equal(100, PlayerPrefs.GetInt("totalScore"));
        Assert.True(Shown("Day1Claimed"));
        Do("claim");
        Assert.Contains("claim: no such button", output.ToString());
        Assert.Equal(100, PlayerPrefs.GetInt("totalScore"));

        Do("load Menu");
        Assert.False(Find("Day2Claim").GetComponent<Button>().interactable);
        Near(new Vector3(0f, 1000f, 0f), Find("DailyGift").transform.position);

        // Yesterday's date with dayscount 2 gives the third day: 300 coins, so the total goes from
        // 100 to 400 and the count to 3.
        PlayerPrefs.SetString("lastgiftdatetime", DateTime.Now.AddDays(-1).ToLongDateString());
        PlayerPrefs.SetInt("dayscount", 2);
        Do("load Menu", "claim");
        Assert.Equal("300 COINS", Find("Day3Amount").GetComponent<Text>().text);
        Assert.Equal(400, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("dayscount"));

        // A gap of three days breaks the streak: Day 1 is claimable again, it pays 100 (400 to
        // 500), and the count restarts at 1.
        PlayerPrefs.SetString("lastgiftdatetime", DateTime.Now.AddDays(-3).ToLongDateString());
        Do("load Menu");
        Assert.True(Find("Day1Claim").GetComponent<Button>().interactable);
        Assert.False(Shown("Day1Claimed"));
        Do("claim");
        Assert.Equal(500, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("dayscount"));
    }

    [Fact]
    public void StreakWrapsAfterItsFifthDay()
    {
        // The fifth day in a row pays 500 (0 to 500), and the count wraps to 0.
        PlayerPrefs.SetString("lastgiftdatetime", DateTime.Now.AddDays(-1).ToLongDateString());
        PlayerPrefs.SetInt("dayscount", 4);
        Do("load Menu", "claim");
        Assert.Equal(500, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("dayscount"));
    }

    [Fact]
    public void StorePurchasesTakeEffectOnlyWhenPaid()
    {
        // While Store.answersPaid is false, both purchases are expected to fail, logging
        // OnPurchaseFailed twice and saving nothing.
        Do("Buy1000Coin", "BuyRemoveads");
        Assert.Equal(2, Count("OnPurchaseFailed"));
        Assert.Equal(0, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));

        Store.answersPaid = true;
        PlayerPrefs.SetInt("totalScore", 500);
        // 500 + 1000 = 1500; the coin doubler then takes it to 3000.
        Do("Buy1000Coin");
        Assert.Equal(1500, PlayerPrefs.GetInt("totalScore"));
        Do("BuyCoindoubler");
        Assert.Equal(3000, PlayerPrefs.GetInt("totalScore"));
        Do("BuyRemoveads");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
    }

    [Fact]
    public void LevelRunsFromPickUpToEndPointThenToANightLevelWithAnAd()
    {
        Do("load Stage_1", "Picked_Points");
        Assert.True(Shown("PickPoint1"));
        Assert.False(Find("Bus1").GetComponent<Rigidbody>().isKinematic);

        Do("enter StartPoint");
        // The clock starts at 60 on the pick-up; at most a frame of 1/60 second may already have
        // gone, hence the 59.9 to 60 range and "00:59".
        Assert.InRange(Timer.gameTimer, 59.9f, 60f);
        Assert.Equal("00:59", Find("TimeText").GetComponent<Text>().text);
        Assert.True(Shown("EndPoint1"));
        Assert.True(Shown("EndMarker1"));
        Assert.False(Shown("StartPoint1"));
        Do("enter EndPoint");
        Assert.Contains("the bus is held", output.ToString());
        Do("wait 5");
        Assert.False(Find("Bus1").GetComponent<Rigidbody>().isKinematic);
        Assert.True(Find("Bus1").GetComponent<RCC_CarControllerV3>().enabled);

        // The second entry clears the level: LevelClear is expected between 1.9 and 2.1 seconds
        // later, with the timer reading 00:00.
        Do("enter EndPoint", "wait 1.9");
        Assert.False(Shown("LevelClear"));
        Do("wait 0.2");
        Assert.True(Shown("LevelClear"));
        Assert.Equal("00:00", Find("TimeText").GetComponent<Text>().text);

        Do("nextButton");
        Assert.True(Shown("Level2"));
        Assert.False(Shown("Level1"));
        Assert.False(Shown("EndPoint2"));
        Assert.Equal("NightSkybox", RenderSettings.skybox.name);
        Assert.True(Shown("StreetLights"));
        // Exactly one ad is logged for the move to level 2, because RemoveAds was never set.
        Assert.Equal(1, Count("ad shown"));
    }

    [Fact]
    public void NoAdBetweenLevelsOnceAdsAreRemovedAndDayFollowsNight()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        // With RemoveAds set, two cleared levels lead to Level3 by day with fog, and no ad is
        // logged.
        Do("load Stage_1", "Picked_Points", "enter StartPoint", "wait 5", "enter EndPoint", "wait 2.1", "nextButton");
        Do("Picked_Points", "enter StartPoint", "wait 5", "enter EndPoint", "wait 2.1", "nextButton");
        Assert.True(Shown("Level3"));
        Assert.Equal("DaySkybox", RenderSettings.skybox.name);
        Assert.True(RenderSettings.fog);
        Assert.Equal(0, Count("ad shown"));
    }

    [Fact]
    public void EachClearedLevelHidesItsTimerAndTheTenthLeadsBackToTheFirstByDay()
    {
        Do("load Stage_1", "Picked_Points");
        // Each of the ten levels should show its own timer after the pick-up and hide it once
        // cleared; after the tenth, play returns to Level1 by day with a full 60-second clock.
        for (int level = 1; level <= 10; level++)
        {
            Do("enter StartPoint");
            Assert.True(Shown("TimerDisplay" + level));
            Do("wait 5", "enter EndPoint", "wait 2.1");
            Assert.False(Shown("TimerDisplay" + level));
            Do("nextButton");
        }
        Assert.True(Shown("Level1"));
        Assert.Equal("DaySkybox", RenderSettings.skybox.name);
        Do("enter StartPoint");
        Assert.InRange(Timer.gameTimer, 59.9f, 60f);
    }

    [Fact]
    public void EndPointBeforeThePickUpDoesNothing()
    {
        // Three seconds is past the roughly two-second delay before LevelClear, so it would have
        // appeared if this entry had counted.
        Do("load Stage_1", "Picked_Points", "enter EndPoint", "wait 3");
        Assert.False(Shown("LevelClear"));
        Assert.True(Shown("PlayPanel"));
    }

    [Fact]
    public void LevelFailsWhenTheTimeRunsOut()
    {
        // 59.5 seconds is within the 60-second limit and one more second passes it; Level_Failed
        // must be logged exactly once, not on every frame after that.
        Do("load Stage_1", "Picked_Points", "enter StartPoint", "wait 59.5");
        Assert.False(Shown("GameOver"));
        Do("wait 1");
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("PlayPanel"));
        Assert.Equal(1, Count("analytics event: Level_Failed"));
    }

    [Fact]
    public void ClearedLevelStopsTheClock()
    {
        // 70 seconds is well past the limit, yet a cleared level must neither fail nor log
        // Level_Failed.
        Do("load Stage_1", "Picked_Points", "enter StartPoint", "wait 5", "enter EndPoint", "wait 70");
        Assert.True(Shown("LevelClear"));
        Assert.False(Shown("GameOver"));
        Assert.Equal(0, Count("Level_Failed"));
    }

    [Fact]
    public void PassengerAppearsAtTheDoorAndTheWaitingOneBoardsAtTheStop()
    {
        Do("load Stage_1", "G_Player");
        Near(Find("Bus1Door").transform.position, Find("Passenger(Clone)").transform.position);
        Assert.True(Find("Passenger(Clone)").activeInHierarchy);

        // One frame is stepped at z = 98.5 and another at 99.1; the waiting passenger is expected
        // to remain after the first and be gone after the second, so the distance at which it
        // boards lies between these two positions.
        Find("Bus1").transform.position = new Vector3(0f, 0f, 98.5f);
        Engine.Step();
        Assert.NotNull(Find("WaitingPassenger"));
        Find("Bus1").transform.position = new Vector3(0f, 0f, 99.1f);
        Engine.Step();
        Assert.Null(Find("WaitingPassenger"));
    }

    [Fact]
    public void PoliceCarEndsUpBehindTheChosenBus()
    {
        PlayerPrefs.SetInt("buy", 1);
        Do("select2", "load Stage_1");
        // Bus2 is turned 90 degrees about y before the three seconds pass, and the police car is
        // expected at (3, 0, 0) with the same heading.
        Find("Bus2").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Do("wait 3");
        Near(new Vector3(3f, 0f, 0f), Find("Police").transform.position);
        Near(new Vector3(0f, 90f, 0f), Find("Police").transform.eulerAngles);
    }

    [Fact]
    public void ArrowFacesThePickUpPointThenTheEndPoint()
    {
        Do("load Stage_1");
        var arrow = Find("Arrow").transform;
        var forward = new Vector3(0f, 0f, 1f);
        // The arrow's forward, +z turned by its rotation, should point from the arrow to (0, 0,
        // 100) before the pick-up and to (0, 0, 400) after it.
        Near(System.Numerics.Vector3.Normalize(new Vector3(0f, 0f, 100f) - arrow.position), arrow.rotation * forward);
        Do("Picked_Points", "enter StartPoint");
        Near(System.Numerics.Vector3.Normalize(new Vector3(0f, 0f, 400f) - arrow.position), arrow.rotation * forward);
    }
}
