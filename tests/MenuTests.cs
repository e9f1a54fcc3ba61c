/*
 * Drives the menu scene and checks what it shows and stores: the current character, the scores and
 * score chart, upgrades, arenas, panels, links and the way into the game. The constructor resets
 * the engine and turns CharacterSettings.test off. Unlock stores the highest unlocked index and
 * the current index, and for each unlocked character a score of 0 and a high score of ten times
 * its index. Most checks read text and sprites by object name after Engine.Frame or Engine.Run, or
 * read PlayerPrefs. Tests that load another scene first register a sceneLoaded handler that builds
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class MenuTests
{
    public MenuTests()
    {
        Engine.Reset();
        CharacterSettings.test = false;
    }

    /// <summary>
    /// The names are in index order. Unlock builds each character's Score and HighScore keys from
    /// them, and the checks below compare stored and shown names with this list.
    /// </summary>
    static readonly string[] names = { "Teddy", "Mama", "Ching", "Paprika", "Boss", "Jacques", "Ski", "Student", "Butler", "Jeffrey", "Bucheron", "Teacher" };

    static void Unlock(int max, int current)
    {
        PlayerPrefs.SetInt("indicePersonnageMax", max);
        PlayerPrefs.SetInt("indicePersonnage", current);
        // The loop runs up to max inclusive, so Unlock(5, 2) stores high scores of 0, 10, 20, 30,
        // 40 and 50 for six characters.
        for (int i = 0; i <= max; i++)
        {
            PlayerPrefs.SetInt(names[i] + "Score", 0);
            PlayerPrefs.SetInt(names[i] + "HighScore", 10 * i);
        }
    }

    [Fact]
    public void OpeningShowsTheCharacterAverageArenaUpgradesAndKeys()
    {
        Unlock(5, 2);
        PlayerPrefs.SetInt("Arene", 1);
        PlayerPrefs.SetInt("1AreneAvailable", 1);
        PlayerPrefs.SetInt("BonusBombeLevel", 2);
        PlayerPrefs.SetInt("KeyUpgrade", 3);
        Menu menu = Menu();
        Engine.Frame();

        Assert.Equal("Ching", TextOf("Text Name Character"));
        Assert.Same(menu.imgMainCharacter[2], Link().spriteIconCharacter);
        // Worked example: the six high scores stored by Unlock(5, 2) add up to 150, and 150 / 6 =
        // 25.
        Assert.Equal("Avg : 25", TextOf("Text Average Score"));
        Assert.Equal("Nowhere", TextOf("Text Arene"));
        Assert.Same(menu.imgIconArene[1], GameObject.Find("Image Arene").GetComponent<Image>().sprite);
        // Bomb level 2 fills its bar to 0.4, two fifths of the way. Rush has no level stored, so
        // it reads 0 and fills nothing.
        Assert.Equal(0.4f, menu.imgProgressBarUpgrade[1].fillAmount);
        Assert.Equal(0f, menu.imgProgressBarUpgrade[0].fillAmount);
        Assert.Equal("3", menu.txtNbKey.text);
        // The New Key button is absent here and present in the second run below, where
        // CharacterSettings.test is on.
        Assert.Null(GameObject.Find("Button New Key"));
        Assert.Equal(0, PlayerPrefs.GetInt("UseBonus"));
        Assert.True(menu.imgValideOptionBonus[0].activeSelf);
        Assert.False(menu.imgValideOptionBonus[1].activeSelf);

        Engine.Reset();
        Unlock(3, 1);
        CharacterSettings.test = true;
        Menu();
        Engine.Frame();

        Assert.Equal("Scores", TextOf("Text Average Score"));
        Assert.Equal("Plot of Land", TextOf("Text Arene"));
        Assert.NotNull(GameObject.Find("Button New Key"));
    }


    [Fact]
    public void NewCharacterIsChargedCountedDownAndNamed()
    {
        Unlock(2, 1);
        PlayerPrefs.SetInt("Diams", 150);
        // Every scene loaded during this test is built as a menu.
        SceneManager.sceneLoaded += (scene, mode) => Menu();
        Menu menu = Menu();
        Engine.Frame();
        // Worked example: with 150 gems, the unlock costs 100 and leaves 50. It moves both the
        // current and the highest index from 2 to 3, and names[3] is Paprika. With 99 gems at the
        // end of the test, nothing changes.
        menu.unlockNewPerso();
        Engine.Frame();

        Assert.Equal(50, PlayerPrefs.GetInt("Diams"));
        Assert.Equal(1, PlayerPrefs.GetInt("KeyUpgrade"));
        Assert.Equal(3, PlayerPrefs.GetInt("indicePersonnage"));
        Assert.Equal(3, PlayerPrefs.GetInt("indicePersonnageMax"));
        Assert.Equal("Paprika", PlayerPrefs.GetString("name"));
        Assert.True(Logged("debloqueUnNouveauPerso: indicePersonnage=3"));
        // The countdown shows 3 at 1.5 seconds and 2 one second later. The new character's name
        // and dress follow by 4.5 seconds.
        Engine.Run(1.5f);
        Assert.Equal("3", TextOf("Text Counter"));
        Engine.Run(1f);
        Assert.Equal("2", TextOf("Text Counter"));
        Engine.Run(2f);
        Assert.Equal("Paprika", TextOf("Text Name New Character"));
        Assert.Equal("Texture Paprika", Dress().name);

        menu = GameObject.Find("Menu").GetComponent<Menu>();
        // returnToGraphic moves the main character under Panel Current Character, and returnToMenu
        // puts it back under Panel Character.
        menu.returnToGraphic();
        Assert.Equal("Panel Current Character", menu.goMainCharacter.parent.name);
        Assert.Equal("Paprika", TextOf("Text Name Character"));
        menu.returnToMenu(0);
        Assert.Equal("Panel Character", menu.goMainCharacter.parent.name);

        PlayerPrefs.SetInt("Diams", 99);
        menu.unlockNewPerso();
        Engine.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt("indicePersonnageMax"));
    }

    [Fact]
    public void NewCharacterAfterTheTutorialIsFreeAndNoneComesPastTheTwentieth()
    {
        // Index -1 together with wantANewPerso gives character 0 for free, so the 20 gems stay.
        PlayerPrefs.SetInt("indicePersonnage", -1);
        PlayerPrefs.SetInt("Diams", 20);
        PlayerPrefs.SetInt("wantANewPerso", 1);
        Menu();
        Engine.Frame();

        Assert.Equal(20, PlayerPrefs.GetInt("Diams"));
        Assert.Equal(0, PlayerPrefs.GetInt("indicePersonnage"));
        Assert.Equal("Teddy", PlayerPrefs.GetString("name"));

        Engine.Reset();
        // Unlock(11, 11) is followed by raising the highest index to 19. Asking for another
        // character then sets PlusDePersoADebloquer and spends none of the 500 gems.
        Unlock(11, 11);
        PlayerPrefs.SetInt("indicePersonnageMax", 19);
        PlayerPrefs.SetInt("Diams", 500);
        PlayerPrefs.SetInt("wantANewPerso", 1);
        Menu();
        Engine.Frame();

        Assert.Equal(1, PlayerPrefs.GetInt("PlusDePersoADebloquer"));
        Assert.Equal(500, PlayerPrefs.GetInt("Diams"));
        Assert.Equal(19, PlayerPrefs.GetInt("indicePersonnageMax"));
    }

    [Fact]
    public void ChoosingAnOwnedCharacterNamesAndDressesItAndALockedOneIsIgnored()
    {
        Unlock(11, 0);
        Menu menu = Menu();
        Engine.Run(0.5f);

        // The selected object stands in for the pressed button and is set by hand before each
        // call; Button (11) picks index 11.
        EventSystem.current.currentSelectedGameObject = GameObject.Find("Button (11)");
        menu.buttonCharactersSelect();
        Engine.Frame();
        Assert.Equal(11, PlayerPrefs.GetInt("indicePersonnage"));
        Assert.Equal("Teacher", TextOf("Text Name Character"));
        Assert.Same(menu.imgMainCharacter[11], Link().spriteIconCharacter);
        Assert.Equal("Texture Teacher", Dress().name);
        Assert.Equal("Vieux(Clone)", Accessory().name);

        // Button (3) is chosen, then Button (12), which is past the highest index of 11. The name
        // stays at Paprika from index 3, and the first child of button 12 is tinted black.
        EventSystem.current.currentSelectedGameObject = GameObject.Find("Button (3)");
        menu.buttonCharactersSelect();
        EventSystem.current.currentSelectedGameObject = GameObject.Find("Button (12)");
        menu.buttonCharactersSelect();
        Assert.Equal("Paprika", TextOf("Text Name Character"));
        Assert.Equal(Color.black, GameObject.Find("Button (12)").transform.GetChild(0).GetComponent<Image>().color);

        Engine.Frame();
        // buttonGraphicCharacterSelect(1) picks a character by index and moves the selection mark
        // to chart panel 1.
        menu.buttonGraphicCharacterSelect(1);
        Assert.Equal(1, PlayerPrefs.GetInt("indicePersonnage"));
        Assert.Equal("Mama", TextOf("Text Name Character"));
        Assert.Equal("Panel Score Character (1)", menu.imgValide.parent.name);
        Engine.Frame();
        Assert.Equal(1, GameObject.Find("Tete").transform.childCount);
        Assert.Equal("Mama Africa(Clone)", Accessory().name);
    }

    [Fact]
    public void ScoreChartPagesScaleBarsAndMarkTheBestAndCurrentCharacters()
    {
        // Unlock(5, 5) gives six characters, and the chart shows four per page. The page that
        // opens holds indices 4 and 5, with two blank slots.
        Unlock(5, 5);
        Menu menu = Menu();
        Engine.Run(2f);

        Assert.Equal(new[] { "40", "50", "", "" }, menu.txtScore.Select(t => t.text));
        Assert.Same(menu.imgIconCharacterLock, GameObject.Find("Panel Score Character (2)").transform.GetChild(0).GetComponent<Image>().sprite);
        // Worked example: each bar's height here is 0.25 + 0.8 × score / 50, so 40 gives 0.89 and
        // 50 gives 1.05. The best mark and the current mark both sit on panel 1, which is
        // character 5.
        Assert.Equal(0.89f, ((RectTransform)GameObject.Find("Panel Score Character (0)").transform).anchorMax.y, 3);
        Assert.Equal(1.05f, ((RectTransform)GameObject.Find("Panel Score Character (1)").transform).anchorMax.y, 3);
        Assert.Equal("Panel Score Character (1)", menu.imgLaurier.parent.name);
        Assert.Equal("Panel Score Character (1)", menu.imgValide.parent.name);
        Transform dots = GameObject.Find("Panel Dot").transform;
        // The open page's dot is cyan, and the third dot, for a page with no unlocked character,
        // gets the lock sprite.
        Assert.Equal(new Color(0, 1, 1), dots.GetChild(1).GetComponent<Image>().color);
        Assert.Same(menu.imgIconDotLock, dots.GetChild(2).GetComponent<Image>().sprite);
        Assert.NotSame(menu.imgIconDotLock, dots.GetChild(1).GetComponent<Image>().sprite);

        // Going to the next page from the last one leaves it as it is. Going back opens indices 0
        // to 3, where neither mark appears.
        menu.goNextCharacters();
        Assert.Equal("40", menu.txtScore[0].text);
        menu.goPreviousCharacters();
        Engine.Run(2f);
        Assert.Equal(new[] { "0", "10", "20", "30" }, menu.txtScore.Select(t => t.text));
        Assert.False(menu.imgLaurier.gameObject.activeSelf);
        Assert.False(menu.imgValide.gameObject.activeSelf);
        Assert.Equal(0.25f + 0.8f * 30 / 50, ((RectTransform)GameObject.Find("Panel Score Character (3)").transform).anchorMax.y, 3);

        Engine.Reset();
        Unlock(2, 0);
        menu = Menu();
        Engine.Run(2f);
        // With high scores of 0, 10 and 20, character 2's expected height is 0.25 + 0.8 × 20 / 25,
        // which is 0.89, and the best mark is hidden.
        Assert.Equal(0.25f + 0.8f * 20 / 25, ((RectTransform)GameObject.Find("Panel Score Character (2)").transform).anchorMax.y, 3);
        Assert.False(menu.imgLaurier.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradesSpendAKeyUpToLevelFive()
    {
        PlayerPrefs.SetInt("KeyUpgrade", 2);
        PlayerPrefs.SetInt("BonusRushLevel", 4);
        Menu menu = Menu();
        Engine.Frame();

        // Worked example: there are two keys and Rush is at level 4. The first upgrade takes Rush
        // to 5, fills its bar and turns its button off. The second takes slot 3 from 0 to 1, a
        // fifth of its bar, and leaves 0 keys, so the upgrade of slot 1 leaves Bomb at 0.
        menu.upgradeBonus(0);
        Assert.Equal(5, PlayerPrefs.GetInt("BonusRushLevel"));
        Assert.Equal(1f, menu.imgProgressBarUpgrade[0].fillAmount);
        Assert.False(menu.buttonUpgrade[0].GetComponent<Button>().interactable);
        Assert.True(menu.buttonUpgrade[3].GetComponent<Button>().interactable);
        menu.upgradeBonus(3);
        Assert.Equal(0.2f, menu.imgProgressBarUpgrade[3].fillAmount);
        Assert.Equal("0", menu.txtNbKey.text);
        Assert.False(menu.buttonUpgrade[3].GetComponent<Button>().interactable);
        menu.upgradeBonus(1);
        Assert.Equal(0, PlayerPrefs.GetInt("BonusBombeLevel"));

        // newKey adds one key, which turns the upgrade buttons back on except Rush's, since Rush
        // is at 5. reinitialiserBonus removes the stored level, as HasKey shows.
        menu.newKey();
        Assert.Equal("1", menu.txtNbKey.text);
        Assert.True(menu.buttonUpgrade[1].GetComponent<Button>().interactable);
        Assert.False(menu.buttonUpgrade[0].GetComponent<Button>().interactable);
        menu.reinitialiserBonus();
        Assert.False(PlayerPrefs.HasKey("BonusRushLevel"));
    }

    [Fact]
    public void ArenasAreBrowsedAndBoughtForFourHundredGems()
    {
        PlayerPrefs.SetInt("Diams", 399);
        Menu menu = Menu();
        Engine.Frame();
        Link link = Link();
        // When the menu opens, arena 0's ground texture and walls are placed on Link.
        Assert.Same(menu.textureGroundArene[0], link.textureGround);
        Assert.Same(menu.wallHaut[0], link.goUpBuilding);
        Assert.True(menu.panelPlayAchat[0].activeSelf);

        // Going back from arena 0 stays at 0.
        menu.buttonArene(false);
        Assert.Equal(0, PlayerPrefs.GetInt("Arene"));
        menu.buttonArene(true);
        Assert.Equal("Nowhere", TextOf("Text Arene"));
        Assert.True(menu.panelPlayAchat[1].activeSelf);
        Assert.True(menu.goIconLockArene.activeSelf);
        Assert.Equal("399", TextOf("Text Diams"));
        Assert.Same(menu.wallBas[0], link.goDownBuilding);
        Assert.Equal(new Color(0, 1, 1), GameObject.Find("Panel Dot Arena").transform.GetChild(1).GetComponent<Image>().color);
        // 399 gems is one short of 400, so the purchase is refused. With 450 gems, 50 are left,
        // and arena 1's ground and walls go to Link.
        menu.buyAreneWithDiams();
        Assert.Equal(0, PlayerPrefs.GetInt("1AreneAvailable"));

        PlayerPrefs.SetInt("Diams", 450);
        menu.buyAreneWithDiams();
        Assert.Equal(50, PlayerPrefs.GetInt("Diams"));
        Assert.True(menu.panelPlayAchat[0].activeSelf);
        Assert.Same(menu.textureGroundArene[1], link.textureGround);
        Assert.Same(menu.wallBas[1], link.goDownBuilding);

        // Three more steps forward end on arena 3, Nuclear Arena.
        menu.buttonArene(true);
        menu.buttonArene(true);
        menu.buttonArene(true);
        Assert.Equal("Nuclear Arena", TextOf("Text Arene"));
        Assert.Same(menu.imgIconArene[3], GameObject.Find("Image Arene").GetComponent<Image>().sprite);
    }

    [Fact]
    public void PanelsTabsAndSettingsSwitch()
    {
        Menu menu = Menu();
        Engine.Frame();
        // The opening transition plays in and out, and then its panel is removed.
        Reach("Panel Transition", "Panel Transition In");
        Reach("Panel Transition", "Panel Transition Out");
        Assert.Null(GameObject.Find("Panel Transition"));

        // The new tab's Display flag is set only after the transition has come in. The open tab's
        // button is tinted 0.6 grey and Home's 0.95.
        menu.buttonSwitchPanel(3);
        Engine.Frame();
        Assert.False(menu.panelUpgrade.GetComponent<Animator>().GetBool(Animator.StringToHash("Display")));
        Reach("Panel Transition", "Panel Transition In");
        Assert.True(menu.panelUpgrade.GetComponent<Animator>().GetBool(Animator.StringToHash("Display")));
        Assert.Equal(1, menu.panelHome.GetComponent<Animator>().GetInteger("Display"));
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f), GameObject.Find("Button Menu Bonus").GetComponent<Image>().color);
        Assert.Equal(new Color(0.95f, 0.95f, 0.95f), GameObject.Find("Button Menu Home").GetComponent<Image>().color);
        menu.buttonSwitchPanel(2);
        Reach("Panel Transition", "Panel Transition In");
        Assert.True(menu.panelStats.GetComponent<Animator>().GetBool(Animator.StringToHash("Display")));
        Assert.False(menu.panelUpgrade.GetComponent<Animator>().GetBool(Animator.StringToHash("Display")));

        menu.buttonSettings();
        Assert.True(GameObject.Find("Panel Settings").GetComponent<Animator>().GetBool(Animator.StringToHash("Display")));
        // setSound toggles: the first call stores SoundOn as 1, and the second hides the sound
        // button's first child.
        menu.setSound();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        menu.setSound();
        Assert.False(GameObject.Find("Button Sound").transform.GetChild(0).gameObject.activeSelf);

        menu.setPanelOptions();
        // Option 1 moves the check mark from slot 0 to slot 1. A message then hides the sub-option
        // panel, and closePanelMsg hides the message.
        menu.buttonOptionUseBonus(1);
        Assert.True(menu.imgValideOptionBonus[1].activeSelf);
        Assert.False(menu.imgValideOptionBonus[0].activeSelf);
        Assert.True(menu.panelUnderOption.activeSelf);
        menu.setPanelMessage("Hello");
        Assert.Equal("Hello", menu.txtMsg.text);
        Assert.False(menu.panelUnderOption.activeSelf);
        menu.closePanelMsg();
        Assert.False(menu.panelMsg.activeSelf);

        menu.displayFeedbackPanel();
        Assert.True(menu.panelSendFeedback.activeSelf);
        // Retrying the feedback shows the panel's first child and hides the second.
        menu.retrySendFeedback();
        Assert.True(menu.panelSendFeedback.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(menu.panelSendFeedback.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void LinksOpenTheirPagesAndShareEscapesTheMessage()
    {
        Menu menu = Menu();
        menu.goToTwitter();
        menu.goToSite();
        menu.goToPlayStore();
        PlayerPrefs.SetString("name", "Mama");
        PlayerPrefs.SetInt("MamaScore", 42);
        // The share result is read from the last log line, because Application.OpenURL logs each
        // address after the text OpenURL and a space.
        Script<myUI>("myUI").share();

        Assert.True(Logged("OpenURL https://twitter.com/example_studio"));
        Assert.True(Logged("OpenURL http://www.game-site.example/"));
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.example.game"));
        string sms = Debug.messages.Last();
        Assert.StartsWith("OpenURL sms:?body=42%20sur%20", sms);
        // Substring(8) skips that eight-character prefix, so the check covers the address alone. A
        // space escapes to %20 and a final exclamation mark to %21, as Uri.EscapeDataString gives.
        Assert.DoesNotContain(" ", sms.Substring(8));
        Assert.EndsWith("%21", sms);
    }

    [Fact]
    public void PlaySetsTheCurrentCharacterAndLoadsTheGame()
    {
        Unlock(2, 2);
        PlayerPrefs.SetInt("ChingScore", 9);
        PlayerPrefs.SetString("currentObjectMainGround", "Tree");
        Menu menu = Menu();
        Engine.Run(0.5f);
        // With Link's accessory cleared, going to the game loads accessory 2 by hand and logs that
        // it did.
        Link().accessoireCharacter = null;

        // Play stores the current character's name, zeroes its score and clears the stored
        // main-ground object before the Game scene opens.
        menu.goToGame();
        Reach("Panel Transition", "Panel Transition In");
        Engine.Run(0.1f);

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("Ching", PlayerPrefs.GetString("name"));
        Assert.Equal(0, PlayerPrefs.GetInt("ChingScore"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("currentObjectMainGround"));
        Assert.Equal("goAccessoire2", Link().accessoireCharacter.name);
        Assert.True(Logged("Load manually accessoire (idPerso : 2)"));

        Engine.Reset();
        Unlock(2, 2);
        menu = Menu();
        Engine.Run(0.5f);
        // tutoAgain plays as index -1 with tutoPartie set to 1, under the name Teddy and with the
        // Chapeau Chinois accessory.
        menu.tutoAgain();
        Reach("Panel Transition", "Panel Transition In");
        Engine.Run(0.1f);

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(-1, PlayerPrefs.GetInt("indicePersonnage"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutoPartie"));
        Assert.Equal("Teddy", PlayerPrefs.GetString("name"));
        Assert.Equal("Chapeau Chinois", Link().accessoireCharacter.name);
    }
}
