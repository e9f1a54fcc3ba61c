/*
 * Checks the end-of-game screen: which notifications it lists, the gift popup and its gems, and
 * the rewarded-ad button under each ad result. The constructor resets the engine and stores
 * character 1 and a gift date of now, so each test starts with the gift not yet due. EndOfGame
 * stores the step and the gem count, plays a game with the given score and waits for the end menu.
 * The helpers read notifications by object name and press buttons by invoking their onClick
 * listeners.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class EndTests
{
    public EndTests()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("indicePersonnage", 1);
        // The date is stored as the string form of DateTime.ToBinary, which is read back further
        // down with long.Parse and DateTime.FromBinary.
        PlayerPrefs.SetString("dateLastPresent", DateTime.Now.ToBinary().ToString());
    }

    static myUI TheUI() => GameObject.Find("myUI").GetComponent<myUI>();

    /// <summary>
    /// Each notification's name gets the text of its first child after a colon when it has one.
    /// Text No Notif is left out, so an empty panel gives an empty array.
    /// </summary>
    static string[] Notifications() => Enumerable.Range(0, GameObject.Find("Panel Contain Notif").transform.childCount)
        .Select(i => GameObject.Find("Panel Contain Notif").transform.GetChild(i)).Where(n => n.name != "Text No Notif")
        .Select(n => n.name + (n.childCount > 0 ? ": " + n.GetChild(0).GetComponent<Text>().text : string.Empty)).ToArray();

    /// <summary>
    /// Calls the onClick listeners directly. A Button copied by Clone starts with a new, empty
    /// UnityEvent, so only listeners added after the copy run.
    /// </summary>
    static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    static void EndOfGame(int etape, int diams, int score)
    {
        PlayerPrefs.SetInt("Etape", etape);
        PlayerPrefs.SetInt("Diams", diams);
        Play(score);
        // The 2.35 seconds match the end menu timing seen in GameTests, where the menu is still
        // hidden 1.55 seconds after death and shown 0.8 seconds later.
        Engine.Run(2.35f);
    }

    [Fact]
    public void EndOfGameListsTheNotificationsThatApply()
    {
        PlayerPrefs.SetInt("PremierPas", 25);
        PlayerPrefs.SetInt("tutoPartie", 1);
        EndOfGame(0, 0, 6);
        // Step 0 advances to 1 when the game ends.
        Assert.Equal(1, PlayerPrefs.GetInt("Etape"));
        // After this first game, the ad counters read 10 games and 120 bricks.
        Assert.Equal(new[] { 10, 120 }, new[] { PlayerPrefs.GetInt("NombrePartieFromLastAds"), PlayerPrefs.GetInt("NombreBlocFromLastAds") });
        Assert.Equal(new[] { "Notification New Present(Clone)" }, Notifications());
        Assert.Equal("1", TextOf("Text Nombre Notif"));

        Engine.Reset();
        PlayerPrefs.SetInt("indicePersonnage", 1);
        PlayerPrefs.SetInt("NombreBlocFromLastAds", 5);
        PlayerPrefs.SetString("dateLastPresent", DateTime.Now.AddMinutes(-10).ToBinary().ToString());
        EndOfGame(2, 70, 6);
        // Worked example: the brick counter starts at 5, and a score of 6 leaves 5 - 6 = -1. The
        // game counter drops from 10 to 9, and in this run the Watch Ads notification appears.
        Assert.Equal(new[] { 9, -1 }, new[] { PlayerPrefs.GetInt("NombrePartieFromLastAds"), PlayerPrefs.GetInt("NombreBlocFromLastAds") });
        // With 70 gems, the new-character message reads 30, which is 100 - 70.
        Assert.Equal(new[] { "Notification Simple(Clone): 30 gems to new character", "Notification New Present(Clone)", "Notification Watch Ads(Clone)" }, Notifications());
        Assert.Equal("3", TextOf("Text Nombre Notif"));

        Engine.Reset();
        PlayerPrefs.SetInt("indicePersonnage", 1);
        PlayerPrefs.SetString("dateLastPresent", DateTime.Now.ToBinary().ToString());
        EndOfGame(3, 150, 2);
        // With 150 gems there is a Diams notification and no message counting gems. A gift date of
        // now gives the five-minute wait instead of a new present.
        Assert.Equal(new[] { "Notification Diams(Clone)", "Notification Wait For Present(Clone): free gift in 5 min" }, Notifications());
        TheUI().buttonNotification();
        Assert.True(TheUI().animNotification.IsPlaying("BlupYout"));
        Click("Notification Diams(Clone)");
        Assert.Equal(1, PlayerPrefs.GetInt("wantANewPerso"));
    }

    [Fact]
    public void GiftPopupAddsItsGemsOnTheSecondPress()
    {
        EndOfGame(1, 10, 2);
        Click("Notification New Present(Clone)");
        // The 10 stored gems plus the 30 shown here make the 40 that is checked after the second
        // press.
        Assert.Equal("30", TextOf("Text Nombre Diams Earned"));
        Assert.Equal(2, PlayerPrefs.GetInt("Etape"));
        Assert.Equal("Canvas", GameObject.Find("Panel Full New Pack Diams(Clone)").transform.parent.name);

        Click("Button Pack Diams");
        Assert.Equal("OK", TextOf("Text Button Pack Diams"));
        Click("Button Pack Diams");
        Assert.Equal(40, PlayerPrefs.GetInt("Diams"));
        Assert.Null(GameObject.Find("Panel Full New Pack Diams(Clone)"));
        Engine.Run(0.5f);
        // Half a second after the popup closes, the gem display has not reached 40 yet; it has by
        // 2.5 seconds.
        Assert.NotEqual("40", TheUI().txtDiams.text);
        Engine.Run(2f);
        Assert.Equal("40", TheUI().txtDiams.text);
        // At 40 gems, the message reads 60, which is 100 - 40.
        Assert.Equal(new[] { "Notification Simple(Clone): 60 gems to new character" }, Notifications());

        // A gift date five minutes back makes the next gift due at once. It gives 40 gems, moves
        // the step from 2 to 3 and stores a fresh date.
        PlayerPrefs.SetString("dateLastPresent", DateTime.Now.AddMinutes(-5).ToBinary().ToString());
        TheUI().getRewarded(0);
        Assert.Equal("40", TextOf("Text Nombre Diams Earned"));
        Assert.Equal(3, PlayerPrefs.GetInt("Etape"));
        Assert.True(DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("dateLastPresent"))) < TimeSpan.FromMinutes(1));
        // A second getRewarded right after the date is refreshed leaves one Animator under Canvas,
        // sets the brick counter to 80 and logs an advertising failure.
        TheUI().getRewarded(0);
        Engine.Frame();
        Assert.Single(GameObject.Find("Canvas").GetComponentsInChildren<Animator>());
        Assert.Equal(80, PlayerPrefs.GetInt("NombreBlocFromLastAds"));
        Assert.True(Logged("Failed pour l'advertising"));
    }

    [Fact]
    public void WatchingAnAdRewardsOrTellsWhyNot()
    {
        PlayerPrefs.SetInt("NombreBlocFromLastAds", 0);
        EndOfGame(2, 10, 1);
        Click("Notification Watch Ads(Clone)");
        Assert.NotNull(GameObject.Find("Panel Full New Pack Diams(Clone)"));
        Assert.Equal(new[] { 9, 80 }, new[] { PlayerPrefs.GetInt("NombrePartieFromLastAds"), PlayerPrefs.GetInt("NombreBlocFromLastAds") });

        // Advertisement.testResult picks the outcome of the next ad. Skipped and Failed each add a
        // message panel, in the order they happen.
        Advertisement.testResult = ShowResult.Skipped;
        Click("Notification Watch Ads(Clone)");
        Advertisement.testResult = ShowResult.Failed;
        Click("Notification Watch Ads(Clone)");
        Transform messages = GameObject.Find("Contains Panel Messages").transform;
        Assert.Equal("Ads has been skipped :/ ", messages.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("Error fatal : fail to display video", messages.GetChild(1).GetChild(0).GetComponent<Text>().text);

        // With testReady false, two presses leave one error panel, and Button Close removes it by
        // the next frame.
        Advertisement.testReady = false;
        Click("Notification Watch Ads(Clone)");
        Click("Notification Watch Ads(Clone)");
        Transform error = GameObject.Find("Panel Error Ads(Clone)").transform;
        Assert.Equal("No video available, try again later", error.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Click("Button Close");
        Engine.Frame();
        Assert.Null(GameObject.Find("Panel Error Ads(Clone)"));
    }
}
