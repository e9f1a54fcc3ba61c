/*
 * Tests the splash script First. On a first launch it writes default PlayerPrefs keys, shows the
 * welcome text and then loads Menu. On a later launch it keeps the saved keys and opens Menu
 * without the welcome. Each test builds First the way a scene load would and then advances the
 * engine's clock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
    public SplashTests()
    {
        // Runs before every test, so the state one test leaves behind doesn't carry into the next.
        Engine.Reset();
    }

    static First BuildFirst()
    {
        GameObject goFirst = new GameObject("First");
        // Inactive until its fields are set, as Scenes.Script does.
        goFirst.SetActive(false);
        First first = goFirst.AddComponent<First>();
        first.goLogoRocket = new GameObject("Image Logo Rocket");
        first.goTextWelcome = new GameObject("Text Welcome");
        // Starts hidden, so the tests can see whether First shows it.
        first.goTextWelcome.SetActive(false);
        goFirst.SetActive(true);
        return first;
    }

    [Fact]
    public void FirstLaunchSetsTheDefaultsShowsTheWelcomeThenTheMenu()
    {
        First first = BuildFirst();

        // At two seconds the logo is still up; the switch comes on the next frame.
        Engine.Run(2f);
        Assert.True(first.goLogoRocket.activeSelf);
        Engine.Frame();
        Assert.False(first.goLogoRocket.activeSelf);
        Assert.True(first.goTextWelcome.activeSelf);
        // On a first launch the defaults are 0, 0, 30 and 0, in that key order.
        Assert.Equal(new[] { 0, 0, 30, 0 }, new[] { PlayerPrefs.GetInt("NbPartie"), PlayerPrefs.GetInt("TutoCompris"), PlayerPrefs.GetInt("PremierPas"), PlayerPrefs.GetInt("Etape") });

        // The menu still isn't loaded just under three seconds after the welcome appears; it loads
        // on the following frame.
        Engine.Run(2.99f);
        Assert.NotEqual("Menu", SceneManager.GetActiveScene().name);
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LaterLaunchKeepsTheSavedKeysAndOpensTheMenuAfterTwoSeconds()
    {
        PlayerPrefs.SetInt("NbPartie", 7);
        PlayerPrefs.SetInt("PremierPas", 4);
        First first = BuildFirst();

        Engine.Run(2f);
        Engine.Frame();

        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(7, PlayerPrefs.GetInt("NbPartie"));
        Assert.Equal(4, PlayerPrefs.GetInt("PremierPas"));
        // The welcome is skipped when keys are already saved.
        Assert.False(first.goTextWelcome.activeSelf);
    }
}
