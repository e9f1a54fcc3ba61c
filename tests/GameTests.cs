/*
 * Plays the game scene through its public methods and checks the arena, scoring, gems, bonuses,
 * the bomb, death and the switches between scenes. The constructor resets the engine, seeds Random
 * with 7 so that spawn positions repeat, and turns CharacterSettings.test off; tests that need it
 * on set it themselves. Touch stands for the player reaching an object. Engine.Run moves time on,
 * so each game timer is checked just before and just after it fires. Bricks are read as children
 * of masterBrick, in the order they were laid.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class GameTests
{
    public GameTests()
    {
        Engine.Reset();
        // Seed 7 makes every run place the goal, the gems and the bonuses in the same spots.
        Random.InitState(7);
        // CharacterSettings.test is static, so without this line a value set by another test would
        // carry over.
        CharacterSettings.test = false;
    }

    static myUI TheUI() => GameObject.Find("myUI").GetComponent<myUI>();

    /// <summary>
    /// This is the material of the Arene's Renderer, whose texture, colour and tiling the arena
    /// test reads.
    /// </summary>
    static Material Ground() => GameObject.Find("Arene").GetComponent<Renderer>().material;

    static Transform Bricks() => GameObject.Find("masterBrick").transform;

    [Fact]
    public void ArenaIsBuiltFromTheCameraTheArenaAndLink()
    {
        // Game(1) here and Game(3) below give two layouts: the first has the red carpet and no
        // grey ground, and the second has the reverse.
        DecorManager decor = Game(1);
        Engine.Frame();

        Assert.Same(Link().textureGround, Ground().mainTexture);
        Assert.Equal(Color.grey, Ground().color);
        Assert.Equal(1.6f, GameObject.Find("tapisRouge(Clone)").transform.localScale.x, 3);
        Assert.Null(GameObject.Find("groundGrey(Clone)"));
        Transform wallUp = GameObject.Find("Position Haut").transform;
        Assert.Equal(1, wallUp.childCount);
        Assert.Equal("Wall Up(Clone)", wallUp.GetChild(0).name);
        Assert.Equal(0f, wallUp.GetChild(0).GetChild(0).localPosition.x);
        Assert.True(decor.animGoal.GetBool(Animator.StringToHash("PopIn")));
        // The arguments 16 and 10 lead to a goal at (8, 5, 0), half of each.
        decor.newBriqueTest(true, 16, 10);
        Assert.Equal(new Vector3(8f, 5f, 0f), decor.goal.position);

        Engine.Reset();
        Game(3);
        Engine.Frame();
        Assert.Equal(new Vector2(12, 15), Ground().mainTextureScale);
        Assert.Equal(Color.white, Ground().color);
        Assert.NotNull(GameObject.Find("groundGrey(Clone)"));
        Assert.Null(GameObject.Find("tapisRouge(Clone)"));
        // The two children of Wall Down sit on either side of the centre, at -4.8 and 4.8. The
        // third argument sets the precision in decimal places.
        Assert.Equal(-4.8f, GameObject.Find("Wall Down(Clone)").transform.GetChild(0).localPosition.x, 3);
        Assert.Equal(4.8f, GameObject.Find("Wall Down(Clone)").transform.GetChild(1).localPosition.x, 3);
    }

    [Fact]
    public void ReachingTheGoalScoresAndLaysABrickWhereItWas()
    {
        DecorManager decor = Game();
        Engine.Frame();
        Vector3 firstGoal = decor.goal.position;

        // Reaching the goal raises the score to 1, lays a brick where the goal stood, moves the +1
        // text to that x and moves the goal elsewhere.
        Touch(decor.goal);
        Assert.Equal("1", TheUI().txtScore.text);
        Transform brick = Bricks().GetChild(0);
        Assert.Equal(firstGoal, brick.position);
        Assert.Equal(firstGoal.x, decor.txtPlusOne.position.x);
        Assert.NotEqual(firstGoal, decor.goal.position);
        // The new brick's collider stays off for about a second: it is off at 0.95 seconds and on
        // at 1.05. By then the +1 text has been sent back to x -100.
        Engine.Run(0.95f);
        Assert.False(brick.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.1f);
        Assert.True(brick.GetComponent<BoxCollider2D>().enabled);
        Assert.True(brick.gameObject.activeSelf);
        Assert.Equal(-100f, decor.txtPlusOne.position.x);

        Vector3 secondGoal = decor.goal.position;
        Touch(decor.goal);
        Assert.Equal("2", TheUI().txtScore.text);
        Assert.Equal(secondGoal, Bricks().GetChild(1).position);

        // Input.PressKey adds the key to the set that GetKeyDown reads, so the next frame sees
        // space held down. That lays a third brick while scoreNbBrique stays at 2.
        Input.PressKey("space");
        Engine.Frame();
        Assert.Equal(3, Bricks().childCount);
        Assert.Equal(2, PlayerPhysics.scoreNbBrique);
    }

    [Fact]
    public void GemsAppearOneAtATimeAndArePickedUp()
    {
        PlayerPrefs.SetInt("Diams", 40);
        DecorManager decor = Game();
        Engine.Frame();
        // spawnDiams is called until the gem's PopIn flag is set. The 20 calls that follow leave
        // the gem where it is, which shows that only one gem is out at a time.
        while (!decor.animDiams.GetBool(Animator.StringToHash("PopIn")))
        {
            decor.spawnDiams();
        }
        Vector3 gem = decor.diams.position;
        for (int i = 0; i < 20; i++)
        {
            decor.spawnDiams();
        }
        Assert.Equal(gem, decor.diams.position);

        // Picking up the gem shows 41 but leaves the stored count at 40. The death test shows the
        // stored count updated once the game ends.
        Touch(decor.diams);
        Assert.Equal("41", TheUI().txtDiams.text);
        Assert.True(decor.parcticleExplosionDiams.isPlaying);
        Assert.Equal(gem.x, decor.parcticleExplosionDiams.transform.position.x);
        Assert.Equal(-50f, decor.diams.position.x);
        Assert.Equal(40, PlayerPrefs.GetInt("Diams"));

        // An x of -50 marks the gem as off the field. Once a new gem appears, it stays between 4.9
        // and 5.1 seconds before going back there.
        while (decor.diams.position.x == -50f)
        {
            decor.spawnDiams();
        }
        Engine.Run(4.9f);
        Assert.NotEqual(-50f, decor.diams.position.x);
        Engine.Run(0.2f);
        Assert.Equal(-50f, decor.diams.position.x);
    }

    [Fact]
    public void BonusesComeAfterTheFirstStepsAndShowTheirIcon()
    {
        // The first game asks for a bonus before any goal is reached and gets none. After the
        // reset, the goal is reached once first and the bonus pops in.
        CharacterSettings.test = true;
        PlayerPrefs.SetInt("PremierPas", 5);
        DecorManager decor = Game();
        decor.spawnBonus(0);
        Assert.False(decor.animBonus.GetBool(Animator.StringToHash("PopIn")));

        Engine.Reset();
        decor = Game();
        Engine.Frame();
        Touch(decor.goal);
        decor.spawnBonus(0);
        Assert.True(decor.animBonus.GetBool(Animator.StringToHash("PopIn")));
        GameObject marker = decor.goGoalBonus.Single(g => g.activeSelf);
        // Exactly one goal marker is active. Its array position plus one gives the bonus number,
        // which is one more than the index of the sprite used for its icon.
        int bonus = System.Array.IndexOf(decor.goGoalBonus, marker) + 1;

        Touch(decor.bonus);
        myUI ui = TheUI();
        Assert.True(GameObject.Find("Panel Bonus").activeSelf);
        Assert.Same(ui.spriteIconBonus[bonus - 1], GameObject.Find("Icon Bonus").GetComponent<Image>().sprite);
        Assert.Equal(-50f, decor.bonus.position.x);
        ui.updateProgressBarBonus(0.5f);
        Assert.Equal(0.5f, GameObject.Find("Sliding Bonus").GetComponent<Image>().fillAmount);
        // setSpriteIconPower takes the same 1-based number, so 4 shows spriteIconBonus[3].
        ui.setSpriteIconPower(4);
        Assert.Same(ui.spriteIconBonus[3], ui.iconPower.sprite);
        ui.closeAddBonus();
        Assert.Null(GameObject.Find("Panel Bonus"));

        Engine.Run(1.1f);
        // changerColorBlock(true) gives the bricks the death texture, and a brick laid while it is
        // on gets that texture too. Calling it with false puts imgNormalBrick back on every brick.
        decor.changerColorBlock(true);
        Assert.Same(decor.imgDeathBrick, Bricks().GetComponentInChildren<Renderer>().material.mainTexture);
        Touch(decor.goal);
        Engine.Run(1.1f);
        Assert.Same(decor.imgDeathBrick, Bricks().GetChild(1).GetComponentInChildren<Renderer>().material.mainTexture);
        decor.changerColorBlock(false);
        Assert.All(Bricks().GetComponentsInChildren<Renderer>(), r => Assert.Same(decor.imgNormalBrick, r.material.mainTexture));
    }

    [Fact]
    public void BombDestroysTheBricksItTouchesAfterOneSecond()
    {
        DecorManager decor = Game();
        Engine.Frame();
        Touch(decor.goal);
        Touch(decor.goal);
        Engine.Run(1.1f);
        GameObject first = Bricks().GetChild(0).gameObject;
        GameObject second = Bricks().GetChild(1).gameObject;
        // The bomb is built by hand with a BoxCollider2D, and its collider is read back as a
        // Collider2D.
        Bombe bomb = Ui("Bomb", null, typeof(BoxCollider2D), typeof(Bombe)).GetComponent<Bombe>();
        Collider2D blast = bomb.GetComponent<Collider2D>();

        // Worked example: the first call is at 0 seconds and the second at 0.5. The collider is
        // still off at 1.45 seconds and on at 1.51, so the wait of about a second counts from the
        // second call.
        bomb.lanceExplosion();
        Engine.Run(0.5f);
        bomb.lanceExplosion();
        Engine.Run(0.95f);
        Assert.False(blast.enabled);
        Engine.Run(0.06f);
        Assert.True(blast.enabled);
        // SendMessage calls the bomb's OnTriggerEnter2D directly, with two bricks and the goal.
        // The goal is not logged as a failed brick.
        bomb.gameObject.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        bomb.gameObject.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
        bomb.gameObject.SendMessage("OnTriggerEnter2D", decor.goal.GetComponent<Collider2D>());
        Engine.Frame();

        Assert.Equal(0, Bricks().childCount);
        Assert.NotNull(GameObject.Find("goCratereBoc(Clone)"));
        Assert.True(decor.animCamera.GetBool(Animator.StringToHash("Vibre")));
        Assert.False(Logged("Echec block list"));
        // Each destroyed brick gets its own explosion particle system at its position, in the
        // order the bricks were touched. Within 0.4 seconds more, the bomb is inactive and the
        // first of these has moved to x -20.
        Assert.Equal(first.transform.position, decor.parcticleExplosionBloc[0].transform.position);
        Assert.Equal(second.transform.position, decor.parcticleExplosionBloc[1].transform.position);
        Engine.Run(0.1f);
        Assert.False(bomb.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.Equal(-20f, decor.parcticleExplosionBloc[0].transform.position.x);
    }

    [Fact]
    public void DeathSavesTheGameAndShowsTheEndMenu()
    {
        PlayerPrefs.SetInt("Diams", 10);
        PlayerPrefs.SetInt("indicePersonnage", 1);
        PlayerPrefs.SetString("name", "Mama");
        PlayerPrefs.SetInt("MamaScore", 0);
        PlayerPrefs.SetInt("MamaHighScore", 5);
        PlayerPrefs.SetInt("PremierPas", 30);
        DecorManager decor = Game();
        Engine.Frame();
        // Twelve goals give a score of 12 against a stored high score of 5. Touching the two
        // oldest bricks then ends the game.
        for (int i = 0; i < 12; i++)
        {
            Touch(decor.goal);
        }
        GameObject.Find("DecorManager").GetComponent<DiamsManager>().addDiams();
        Engine.Run(1.1f);
        Touch(Bricks().GetChild(0));
        Touch(Bricks().GetChild(1));

        // Worked example: 10 gems plus the one from addDiams are saved as 11, and PremierPas drops
        // from 30 to 18, which is 30 - 12. The score of 12 beats 5, so it becomes the high score
        // and NewHighScore is set to 1.
        Assert.Equal(11, PlayerPrefs.GetInt("Diams"));
        Assert.Equal(new[] { 12, 12, 1, 18 }, new[] { PlayerPrefs.GetInt("MamaScore"), PlayerPrefs.GetInt("MamaHighScore"), PlayerPrefs.GetInt("MamaNewHighScore"), PlayerPrefs.GetInt("PremierPas") });
        // Stats kept for each character use its index as a prefix: character 1 has one game, 12
        // bounces and a best score of 12.
        Assert.Equal(new[] { 1, 12, 12 }, new[] { PlayerPrefs.GetInt("1-PersonnageNbPartie"), PlayerPrefs.GetInt("1-PersonnageNbBounce"), PlayerPrefs.GetInt("1-PersonnageMeilleurScore") });
        Assert.True(Logged("Analytics levelStopped: score=12, record=True, indicePersonnage=1"));
        Assert.Equal("High Score !", TextOf("Text Super Score"));
        Assert.Equal("12", TextOf("Text The Score"));
        Assert.True(TheUI().txtFinish.gameObject.activeSelf);
        // The end screen comes in stages: the final score shows by 1.55 seconds, and the menu only
        // after a further 0.8.
        Engine.Run(1.55f);
        Assert.Equal("12", TheUI().txtFinish.text);
        Assert.False(TheUI().panelMenuSimple.activeSelf);
        Engine.Run(0.8f);
        Assert.True(TheUI().panelMenuSimple.activeSelf);
        Assert.Equal("Top : 12", GameObject.Find("Panel High Score In Game").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("1-PersonnageNbPartie"));

        Engine.Reset();
        PlayerPrefs.SetString("name", "Mama");
        PlayerPrefs.SetInt("MamaScore", 0);
        PlayerPrefs.SetInt("MamaHighScore", 20);
        // A score of 12 against a stored high score of 20 leaves the high score and the new-record
        // flag unchanged, and no Super Score panel is shown.
        Play(12);
        Assert.Equal(new[] { 12, 20, 0 }, new[] { PlayerPrefs.GetInt("MamaScore"), PlayerPrefs.GetInt("MamaHighScore"), PlayerPrefs.GetInt("MamaNewHighScore") });
        Assert.Null(GameObject.Find("Panel Super Score"));

        Engine.Reset();
        PlayerPrefs.SetString("name", "Ski");
        // With no Ski high score stored, 3 becomes the high score, but the game is still logged
        // with record=False.
        Play(3);
        Assert.Equal(new[] { 3, 3, 0 }, new[] { PlayerPrefs.GetInt("SkiScore"), PlayerPrefs.GetInt("SkiHighScore"), PlayerPrefs.GetInt("SkiNewHighScore") });
        Assert.True(Logged("record=False"));
    }

    [Fact]
    public void GameScreenCountsTheGameAndSwitchesPauseQualityAndScenes()
    {
        PlayerPrefs.SetInt("NbPartie", 3);
        PlayerPrefs.SetInt("tutoPartie", 2);
        PlayerPrefs.SetInt("indicePersonnage", -1);
        // Every time a scene named Game loads, its objects are built again, so the scene that
        // recommencer reloads below has its UI.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Game")
            {
                Game();
            }
        };
        DecorManager decor = Game();
        myUI ui = TheUI();
        // Opening the game raises NbPartie from 3 to 4 and sets the ad counters to 10 games and
        // 120 bricks.
        Assert.Equal(new[] { 4, 10, 120 }, new[] { PlayerPrefs.GetInt("NbPartie"), PlayerPrefs.GetInt("NombrePartieFromLastAds"), PlayerPrefs.GetInt("NombreBlocFromLastAds") });
        ui.displayScore(7);
        Assert.Equal("7/30", ui.txtScore.text);
        ui.changeButtonPause(1);
        Assert.Same(ui.sprPlay, GameObject.Find("Button Pause").GetComponent<Image>().sprite);
        ui.changeButtonPause(0);
        Assert.Same(ui.sprPause, GameObject.Find("Button Pause").GetComponent<Image>().sprite);
        ui.changeShadow();
        // Each call to changeShadow switches the quality level between 1 and 0.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        ui.changeShadow();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        ui.setTextInformation("Hello");
        Assert.Equal("Hello", TextOf("Text Information"));
        Engine.Frame();
        Assert.Null(GameObject.Find("Text Dangerous Fly"));
        // Ten seconds later, the turn tutorial panel is gone.
        Engine.Run(10f);
        Assert.Null(GameObject.Find("Panel Tuto Turn"));

        ui.displaySuperScore(40, true, false);
        ui.buttonDisablePanelSuperScore();
        Engine.Frame();
        Assert.Null(GameObject.Find("Panel Super Score"));
        Assert.False(ui.particuleBravo.activeSelf);

        Touch(decor.goal);
        ui.recommencer();
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("0", TheUI().txtScore.text);
        // The restart counts one more game, from 4 to 5, and starts the score again at 0.
        Assert.Equal(5, PlayerPrefs.GetInt("NbPartie"));
        TheUI().goToMenu(0);
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("wantANewPerso"));

        // Going to the menu after playing as -1 with the highest index at 3 stores index 0 and no
        // request for a new character, unlike the 1 stored above.
        PlayerPrefs.SetInt("indicePersonnageMax", 3);
        PlayerPrefs.SetInt("indicePersonnage", -1);
        Game();
        TheUI().goToMenu(0);
        Assert.Equal(0, PlayerPrefs.GetInt("wantANewPerso"));
        Assert.Equal(0, PlayerPrefs.GetInt("indicePersonnage"));
    }

    [Fact]
    public void EffectsGoAfterTheirTimerAndColourTheirParticles()
    {
        // With a 0.5-second timer, destroyMe's object is still there at 0.48 seconds and gone at
        // 0.53.
        destroyMe effect = new GameObject("Effect").AddComponent<destroyMe>();
        effect.deathtimer = 0.5f;
        Engine.Run(0.48f);
        Assert.NotNull(GameObject.Find("Effect"));
        Engine.Run(0.05f);
        Assert.Null(GameObject.Find("Effect"));

        particleColorChanger changer = new GameObject("Colours").AddComponent<particleColorChanger>();
        ParticleSystem[] systems = Enumerable.Range(0, 3).Select(i => new GameObject("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
        Gradient red = new Gradient();
        Gradient blue = new Gradient();
        changer.colorChangeList = new[]
        {
            new particleColorChanger.colorChange { colored_ParticleSystem = systems.Take(2).ToArray(), customer_Gradient = red },
            new particleColorChanger.colorChange { colored_ParticleSystem = systems.Skip(2).ToArray(), customer_Gradient = blue }
        };
        Engine.Frame();
        // Each entry's gradient goes to every particle system in its list, so the first two
        // systems get red and the third gets blue.
        Assert.Equal(new[] { red, red, blue }, systems.Select(s => s.colorOverLifetime.color));
    }
}
