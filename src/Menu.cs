/*
 * Drives the menu scene, with most of its state kept in PlayerPrefs rather than in fields:
 * selected and highest unlocked character, diamonds, upgrade keys, bonus levels, arena and
 * options. Buttons write a key and then call the matching display method to redraw the home,
 * scores graph, upgrade and arena widgets. The scores graph shows four characters per page,
 * starting at currentGraphicPersonnageDisplay. Panel changes and the jump to the game scene run
 * behind animTransition: a coroutine raises it, polls its Animator until the covering state is
 * reached, does the switch, and DisablePanelDeleyed lowers it again. Unlocking a character reloads
 * this scene with wantANewPerso set, so Awake performs the unlock and plays the reveal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    //***********Var***********
    Transform panelDots;
    public GameObject panelSendFeedback;
    private CharacterManager characterManager;

    /// <summary>
    /// One label per bar of the visible page. diplayScoreAndDiams loops over this length but fills
    /// fixed arrays of 4, so it must stay at 4.
    /// </summary>
    public Text[] txtScore = new Text[4];
    public Image[] imgHeadGraphic = new Image[4];
    private GameObject particleFirework;

    //Panel Character Receiv
    GameObject panelFullNewCharacter;

    public GameObject panelHome;
    public GameObject panelChoix;
    public GameObject panelUpgrade;
    public GameObject panelStats;
    public GameObject panelTuto;
    Animator animPanelFullNewCharacter;
    Animator animTransition;
    public Text txtTimerPresent;

    //Options
    public GameObject[] imgValideOptionBonus = new GameObject[2];

    //
    public GameObject panelMsg;
    public GameObject panelUnderMsg;
    public GameObject panelUnderOption;
    public Text txtMsg;

    /// <summary>
    /// Indexed by character index 0 to 19, in the same order as CharacterManager.personnage and
    /// names.
    /// </summary>
    public Sprite[] imgMainCharacter = new Sprite[20];

    public Sprite imgIconCharacterLock;

    public Sprite imgIconDotLock;

    public RectTransform imgValide;

    public RectTransform imgLaurier;

    /// <summary>
    /// Index of the unlocked character with the highest score, or -1 when that score is 30 or less.
    /// Set by displayBestScore, read by displayLaurier.
    /// </summary>
    int indicePersonnageMeilleurScore;

    //Animator
    int idDisplay;

    /// <summary>
    /// One running bar animation per slot, kept so that redrawing a page can stop the previous one
    /// before starting a new one.
    /// </summary>
    IEnumerator[] coroutineBarreGraphic = new IEnumerator[4];

    /// <summary>
    /// Index of the first character on the visible scores page. It is kept a multiple of 4, in the
    /// range 0 to 16.
    /// </summary>
    int currentGraphicPersonnageDisplay = 0;

    IEnumerator coroutineShadowText;

    //Panel Animator
    public Animator[] panelMore = new Animator[2];

    public Transform goMainCharacter;

    /// <summary>
    /// Local copy of the selected character. The value -1, stored by tutoAgain, means no character
    /// is chosen yet.
    /// </summary>
    int indicePersonnage;

    //***********Charcter progress bar Graphic********
    public Image[] imgProgressBarUpgrade = new Image[4];
    public GameObject[] buttonUpgrade = new GameObject[4];

    public Text txtNbKey;
    //***********Arene********

    public GameObject goIconLockArene;

    public Sprite[] imgIconArene = new Sprite[4];

    public Texture[] textureGroundArene = new Texture[4];

    public GameObject[] wallHaut = new GameObject[4];
    public GameObject[] wallBas = new GameObject[4];

    /// <summary>
    /// Indexed by the "Arene" pref, 0 to 3. It runs parallel to imgIconArene, textureGroundArene,
    /// wallHaut, wallBas and the arena dots.
    /// </summary>
    string[] nomArene = { "Plot of Land", "Nowhere", "Peaceland", "Nuclear Arena" };

    /// <summary>
    /// Element 0 is shown for a playable arena; elements 1 and 2 are shown together when the arena
    /// must still be bought.
    /// </summary>
    public GameObject[] panelPlayAchat = new GameObject[3];

    private void Awake()
    {
        Application.targetFrameRate = 60;

        // GetInt yields 0 for a missing key. Wherever this indexes a 20-entry array, -1 is mapped
        // to 0 first.
        indicePersonnage = PlayerPrefs.GetInt("indicePersonnage");

        characterManager = GameObject.Find("Character Manager").GetComponent<CharacterManager>();

        idDisplay = Animator.StringToHash("Display");

        //Evite S'il est possible que la date n'est pas initialisée => Comme les joueurs viennent d'une très vieille version
        if (!PlayerPrefs.HasKey("dateLastPresent"))
        {
            // Stores the current time as the string form of DateTime.ToBinary, so later reads of
            // this key always find a parsable value.
            PlayerPrefs.SetString("dateLastPresent", System.DateTime.Now.ToBinary().ToString());
        }
        panelFullNewCharacter = GameObject.Find("Panel Full New Character");
        animPanelFullNewCharacter = panelFullNewCharacter.GetComponent<Animator>();

        animTransition = GameObject.Find("Panel Transition").GetComponent<Animator>();
        // The transition panel starts out covering the screen; this lowers it and deactivates it
        // once its out state is reached.
        StartCoroutine(DisablePanelDeleyed(animTransition, "Panel Transition Out"));
        imgLaurier = GameObject.Find("Image Laurier").GetComponent<RectTransform>();

        panelDots = GameObject.Find("Panel Dot").transform;

        // unlockNewPerso sets this flag to 1 just before reloading this scene, so the unlock
        // happens here on the reload.
        if (PlayerPrefs.GetInt("wantANewPerso") == 1)//New character
        {
            // Character 19 is the last of 20, so one more can be unlocked only while the maximum
            // is below 19.
            if (PlayerPrefs.GetInt("indicePersonnageMax") < 19)
            {
                if (indicePersonnage != -1)//If not the first character
                {
                    // Pays the 100 diamonds checked by unlockNewPerso. The first character,
                    // reached from -1, is free.
                    PlayerPrefs.SetInt("Diams", PlayerPrefs.GetInt("Diams") - 100);
                }

                // Order matters: the key is granted first, then the indices advance and are saved,
                // and only then does the reveal read them.
                newKey();
                setParameterOfNextCharacter();
                goToNewCharacter();
            }
            else //Modif
            {
                // Once this flag is 1, unlockNewPerso refuses further unlocks.
                PlayerPrefs.SetInt("PlusDePersoADebloquer", 1);
                //Desactiver les personnages pour le moment
                panelFullNewCharacter.transform.GetChild(0).gameObject.SetActive(false);
                panelFullNewCharacter.transform.GetChild(1).gameObject.SetActive(false);

                GameObject.Find("Panel Notif New Upgrade").SetActive(false);

                Debug.Log("Tu a finis le jeu !");
                Debug.Log("indicePersonnageMax : " + PlayerPrefs.GetInt("indicePersonnageMax"));

            }
        }
        else //Juste on retourne sur le menu
        {
            // With no unlock pending, the reveal content and the upgrade notification stay hidden.
            panelFullNewCharacter.transform.GetChild(0).gameObject.SetActive(false);
            panelFullNewCharacter.transform.GetChild(1).gameObject.SetActive(false);

            GameObject.Find("Panel Notif New Upgrade").SetActive(false);
        }

        if (panelSendFeedback != null)
        {
            panelSendFeedback.SetActive(false);
        }

        // The reference is kept before deactivating, because GameObject.Find only returns active
        // objects and could not find it later.
        particleFirework = GameObject.Find("Particle Firework");
        particleFirework.SetActive(false);
        GameObject.Find("Panel New Character").SetActive(false);
        // Called here only to set indicePersonnageMeilleurScore before the graph is drawn; the
        // returned scale is ignored.
        displayBestScore(GameObject.Find("Character Manager").GetComponent<CharacterManager>());
        StartCoroutine(initialiseGraphic());
        initialisePanelCharacterSelect();

        // Passing false pops the character in at normal size, with no reparenting and no
        // particles.
        StartCoroutine(animApparaitionCharacter(false));

        //Charger l'icon du personnage pour le personnalize character menu
        GameObject.Find("Link").GetComponent<Link>().spriteIconCharacter = imgMainCharacter[(indicePersonnage == -1) ? 0 : indicePersonnage];
        GameObject.Find("Text Name Character").GetComponent<Text>().text = GameObject.Find("Character Manager").GetComponent<CharacterManager>().names[(indicePersonnage == -1) ? 0 : indicePersonnage];
        // Places the stats panel five screen heights above the anchor, off screen.
        panelStats.GetComponent<RectTransform>().anchoredPosition = Vector3.up * Screen.height * 5;

        // The average line is shown only once more than four characters are unlocked; otherwise a
        // plain title is shown.
        if (PlayerPrefs.GetInt("indicePersonnageMax") > 3)
        {
            int totalScore = 0;
            // Stays 20 only if the loop finds no locked character.
            int cmptNombreDebloq = 20;
            for (int i = 0; i < 20; i++)
            {
                if (characterManager.personnage[i].isUnlock())
                {
                    int score = characterManager.personnage[i].getHighScore();
                    totalScore += score;
                }
                else
                {
                    cmptNombreDebloq = i;
                    break;
                }
            }

            // Stops at the first locked character, so this averages only the leading run of
            // unlocked ones: with 0..5 unlocked, cmptNombreDebloq is 6. If all 20 are unlocked
            // the divisor stays 20. It is only reached when indicePersonnageMax is above 3, so
            // character 0 is expected unlocked and the divisor is at least 1.
            int averageScore = totalScore / cmptNombreDebloq;

            GameObject.Find("Text Average Score").GetComponent<Text>().text = "Avg : " + averageScore;
        }
        else
        {
            GameObject.Find("Text Average Score").GetComponent<Text>().text = "Scores";
        }

        // Opens on the home panel, which also runs the transition once.
        buttonSwitchPanel(0);
        afficherBonus();

        afficherButtonUpgrade();

        afficherNbKey();

        // The stored arena must lie in 0 to 3, or these array reads go out of range.
        GameObject.Find("Text Arene").GetComponent<Text>().text = nomArene[PlayerPrefs.GetInt("Arene")];
        GameObject.Find("Image Arene").GetComponent<Image>().sprite = imgIconArene[PlayerPrefs.GetInt("Arene")];

        displayPanelPlayAchat();

        setPanelDotArena();

        // The extra key and reset buttons exist only while CharacterSettings.test is set.
        if (!CharacterSettings.test)
        {
            Destroy(GameObject.Find("Button New Key"));
            Destroy(GameObject.Find("Button Reinitialiser"));
        }

        if (!PlayerPrefs.HasKey("FirstPlay")) { PlayerPrefs.SetInt("FirstPlay", 0); }

        //Si l'utilisateur ne souhaite pas commencer pour cette partie
        if (!PlayerPrefs.HasKey("UseBonus"))
        {
            PlayerPrefs.SetInt("UseBonus", 0);
            imgValideOptionBonus[0].SetActive(false);
            imgValideOptionBonus[1].SetActive(false);
            imgValideOptionBonus[PlayerPrefs.GetInt("UseBonus")].SetActive(true);
        }
    }

    /// <summary>
    /// Darkens the icon of every locked select button and shows the unlocked count. With
    /// indicePersonnageMax 5, buttons 6 to 19 turn black and the text reads "6/20". A maximum of 0
    /// or below still leaves button 0 lit.
    /// </summary>
    void initialisePanelCharacterSelect()
    {
        int index = PlayerPrefs.GetInt("indicePersonnageMax") + 1;

        if (PlayerPrefs.GetInt("indicePersonnageMax") <= 0)
        {
            index = 1;
        }

        for (int i = index; i < 20; i++)
        {
            // Button objects must be named "Button (i)"; buttonCharactersSelect parses the index
            // back from that name.
            GameObject.Find("Button (" + i + ")").transform.GetChild(0).GetComponent<Image>().color = Color.black;
        }

        GameObject.Find("Text Nombre Perso Disponible").GetComponent<Text>().text = (PlayerPrefs.GetInt("indicePersonnageMax") + 1) + "/20";
    }

    public void goToGame()
    {
        StartCoroutine(waitForLoadGame());
    }

    /// <summary>
    /// Raises the transition, waits until it reaches "Panel Transition In" or its Display flag is
    /// cleared, then unloads skin assets, loads the selected character and opens the Game scene.
    /// </summary>
    IEnumerator waitForLoadGame()
    {
        animTransition.gameObject.SetActive(true);
        animTransition.SetBool(idDisplay, true);
        bool closedStateReached = false;
        bool wantToClose = true;
        while (!closedStateReached && wantToClose)
        {
            if (!animPanelFullNewCharacter.IsInTransition(0))
                closedStateReached = animTransition.GetCurrentAnimatorStateInfo(0).IsName("Panel Transition In");

            // If another call clears Display while this waits, the loop ends early.
            wantToClose = animTransition.GetBool(idDisplay);

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        GameObject.Find("SkinScene").GetComponent<SkinScene>().unloadAssets();

        GameObject.Find("Character Manager").GetComponent<CharacterManager>().setCurrentPersonnage();

        //Modification : bug en 1.1, si le joueur n'avait pas de diams, le joueur est bloqué (sauf fermer le jeu)
        if (GameObject.Find("Link").GetComponent<Link>().accessoireCharacter == null)
        {
            GameObject.Find("Link").GetComponent<Link>().accessoireCharacter = GameObject.Find("Accessoire").GetComponent<accessoire>().goAccessoire[PlayerPrefs.GetInt("indicePersonnage")];
            GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Load manually accessoire (idPerso : " + PlayerPrefs.GetInt("indicePersonnage") + ")");
        }

        yield return new WaitForEndOfFrame();

        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Redraws the four bars of the current page: height, icon, score text, lock state, laurel,
    /// page dots and selection tick.
    /// </summary>
    void diplayScoreAndDiams()
    {

        // The scale is the highest unlocked score, floored at 25, which also keeps the divisor
        // below from being zero.
        int max = displayBestScore(characterManager);

        float[] anchorTargetY = new float[4];
        RectTransform[] panel = new RectTransform[4];

        for (int i = 0; i < txtScore.Length; i++)
        {
            // Pages start at a multiple of 4 no higher than 16, so indice stays within 0 to 19.
            int indice = currentGraphicPersonnageDisplay + i;

            Transform panelScoreCharacter = GameObject.Find("Panel Score Character (" + i + ")").transform;

            //No Lock
            if (characterManager.personnage[indice].isUnlock())
            {
                int score = characterManager.personnage[indice].getHighScore();

                txtScore[i].resizeTextForBestFit = false;
                txtScore[i].text = score + string.Empty;

                // Maps the score into 0.25 to 1.05 of the anchor. With max 50 and score 25: 25 *
                // 0.8 / 50 = 0.4, plus 0.25 gives 0.65. The top scorer gets 1.05.
                float anchorTarget = score * 0.8f / max;
                anchorTarget += 0.25f;

                // After adding 0.25 this clamp only changes a negative score.
                if (anchorTarget < 0.25f)
                {
                    anchorTarget = 0.25f;
                }

                anchorTargetY[i] = anchorTarget;
                panel[i] = panelScoreCharacter.GetComponent<RectTransform>();

                panelScoreCharacter.GetChild(0).GetComponent<Image>().sprite = imgMainCharacter[indice];

                //Skully and Exterminator are biger than another one
                if (indice == 12 || indice == 8)
                {
                    panelScoreCharacter.GetChild(0).transform.localScale = new Vector3(2f, 2f, 2f);
                }
                else
                {
                    panelScoreCharacter.GetChild(0).transform.localScale = Vector3.one;
                }

            }
            else
            {
                // A locked slot sits at the 0.25 floor with the lock icon and no text.
                anchorTargetY[i] = 0.25f;
                panel[i] = panelScoreCharacter.GetComponent<RectTransform>();
                panelScoreCharacter.GetChild(0).GetComponent<Image>().sprite = imgIconCharacterLock;

                panelScoreCharacter.GetChild(0).transform.localScale = Vector3.one;
                txtScore[i].text = string.Empty;
                txtScore[i].resizeTextForBestFit = false;
            }
        }
        lanceAnimBarreGraphic(anchorTargetY, panel);

        displayLaurier();


        setPanelDot();

        //Place Image Valide sur le bon perso
        if (PlayerPrefs.GetInt("indicePersonnage") >= currentGraphicPersonnageDisplay && PlayerPrefs.GetInt("indicePersonnage") < currentGraphicPersonnageDisplay + 4)
        {
            placerImgValideCharacter(PlayerPrefs.GetInt("indicePersonnage") - currentGraphicPersonnageDisplay);
        }
        else
        {
            imgValide.gameObject.SetActive(false);
        }

    }


   
    /// <summary>
    /// Scans all 20 characters and skips locked ones. It returns the bar scale, which is the
    /// highest score but at least 25, and records the best character only when its score exceeds
    /// 30. Strict comparison keeps the lowest index on ties. Scores 40 and 12 give 40 and index 0;
    /// a lone 20 gives 25 and index -1, so no laurel.
    /// </summary>
    int displayBestScore(CharacterManager characterManager)
    {

        int max = 25;
        int meilleurScore = 0;
        int localIndiceMax = 0;
        for (int i = 0; i < 20; i++)
        {
            if (characterManager.personnage[i].isUnlock())
            {
                int score = characterManager.personnage[i].getHighScore();
                if (score > meilleurScore)
                {
                    meilleurScore = score;
                    localIndiceMax = i;
                }
                if (score > max)
                {
                    max = score;
                }
            }
        }

        if (meilleurScore > 30)
        {
            indicePersonnageMeilleurScore = localIndiceMax;
        }
        else
        {
            indicePersonnageMeilleurScore = -1;
        }

        return max;
    }


    /// <summary>
    /// Both arrays must hold 4 entries. Stopping the old coroutine first keeps two animations from
    /// fighting over the same anchorMax.
    /// </summary>
    void lanceAnimBarreGraphic(float[] anchorTarget, RectTransform[] panel)
    {
        for (int i = 0; i < 4; i++)
        {
            if (coroutineBarreGraphic[i] != null)
            {
                StopCoroutine(coroutineBarreGraphic[i]);
            }
            coroutineBarreGraphic[i] = animBarreGraphics(anchorTarget[i], panel[i]);
            StartCoroutine(coroutineBarreGraphic[i]);
        }
    }

    /// <summary>
    /// Moves the bar top past the target by 0.1, then back to it, then snaps exactly. From 0.25
    /// toward 0.65 it heads for 0.75, stops within 0.05 of it, then eases back within 0.01 of 0.65.
    /// If the bar already sits on the target, difference is 0 and both loops are skipped.
    /// </summary>
    IEnumerator animBarreGraphics(float anchorTarget, RectTransform panel)
    {
        float difference = -0.1f;

        if (panel.anchorMax.y < anchorTarget)
        {
            difference = 0.1f;
        }
        else if (panel.anchorMax.y > anchorTarget)
        {
            difference = -0.1f;
        }
        else
        {
            difference = 0;
        }


        while (Mathf.Abs(anchorTarget - (panel.anchorMax.y - difference)) > 0.05f)
        {
            panel.anchorMax = Vector2.Lerp(panel.anchorMax, new Vector2(panel.anchorMax.x, anchorTarget + difference), Time.deltaTime * 12f);
            yield return null;
        }

        while (Mathf.Abs(anchorTarget - panel.anchorMax.y) > 0.01f)
        {
            panel.anchorMax = Vector2.Lerp(panel.anchorMax, new Vector2(panel.anchorMax.x, anchorTarget), Time.deltaTime * 12f);
            yield return null;
        }
        panel.anchorMax = new Vector2(panel.anchorMax.x, anchorTarget);
        yield return null;

    }

    public void goToNewCharacter()
    {
        panelMore[1].gameObject.SetActive(true);
        panelMore[1].SetBool(idDisplay, true);
        StartCoroutine(waitForShowNewCharacter());
    }

    /// <summary>
    /// After 1.5 s it counts 3, 2, 1 at one-second steps, firing "Blup" on each, and swaps the skin
    /// during the count. It then shows the reveal panel with the stored name, closes the countdown
    /// panel and pops the character in with particles.
    /// </summary>
    IEnumerator waitForShowNewCharacter()
    {
        Text texteCounter = GameObject.Find("Text Counter").GetComponent<Text>();
        texteCounter.text = string.Empty;
        yield return new WaitForSeconds(1.5f);
        texteCounter.text = "3";
        panelMore[1].SetTrigger("Blup");

        SkinScene skinscene = GameObject.Find("SkinScene").GetComponent<SkinScene>();
        // The skin matches the new character only because setParameterOfNextCharacter already
        // saved the indices in Awake.
        skinscene.setGoodPersonnage();
        yield return new WaitForSeconds(1f);
        texteCounter.text = "2";
        panelMore[1].SetTrigger("Blup");
        yield return new WaitForSeconds(1f);
        texteCounter.text = "1";
        panelMore[1].SetTrigger("Blup");
        panelMore[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        panelMore[0].SetBool(idDisplay, true);

        string name = PlayerPrefs.GetString("name");

        GameObject.Find("Text Name New Character").GetComponent<Text>().text = name;

        StartCoroutine(DisablePanelDeleyed(panelMore[1], "Panel New Character Out"));

        StartCoroutine(animApparaitionCharacter(true));
    }

    /// <summary>
    /// Moves the selection to the next character and makes it the new maximum. From -1 the
    /// selection becomes 0; otherwise the maximum plus one, so a maximum of 4 gives selection and
    /// maximum 5.
    /// </summary>
    public void setParameterOfNextCharacter()
    {
        if (PlayerPrefs.GetInt("indicePersonnage") == -1)
        {
            PlayerPrefs.SetInt("indicePersonnage", 0);
        }
        else
        {
            PlayerPrefs.SetInt("indicePersonnage", PlayerPrefs.GetInt("indicePersonnageMax") + 1);
        }

        PlayerPrefs.SetInt("indicePersonnageMax", PlayerPrefs.GetInt("indicePersonnage"));
        indicePersonnage = PlayerPrefs.GetInt("indicePersonnage");

        //Load character
        GameObject.Find("Character Manager").GetComponent<CharacterManager>().setCurrentPersonnage();

        //Analytics
        try
        {
            GameObject.Find("The Analytics").GetComponent<TheAnalytics>().debloqueUnNouveauPerso(PlayerPrefs.GetInt("indicePersonnageMax"));
        }
        catch
        {
            Debug.Log("MASSIF ERROR: analytics ne répond plus");
        }
    }

    /// <summary>
    /// Grows the character from scale 1 toward the first target, then shrinks it to the second.
    /// With false it grows until 73, shrinks until 67 and snaps to 65. With true the targets double
    /// and it is moved into the new-character panel. The lerp factor comes from the first frame's
    /// deltaTime only.
    /// </summary>
    IEnumerator animApparaitionCharacter(bool lanceConfetis)
    {
        Vector3 targetVec1 = Vector3.one * 75f;
        Vector3 targetVec2 = Vector3.one * 65f;
        float time = Time.deltaTime * 25f;


        WaitForEndOfFrame end = new WaitForEndOfFrame();

        goMainCharacter.localScale = Vector3.one;

        if (lanceConfetis)
        {
            targetVec1 = Vector3.one * 150f;
            targetVec2 = Vector3.one * 130f;

            goMainCharacter.SetParent(GameObject.Find("Panel New Character").transform.GetChild(0));
            goMainCharacter.localPosition = new Vector3(0, -90, -80);

            // The first character, index 0, is revealed without the welcome particles or
            // fireworks.
            if (indicePersonnage > 0)
            {
                GameObject.Find("Particle Welcome").GetComponent<ParticleSystem>().Play();
                particleFirework.SetActive(true);
                particleFirework.GetComponent<ParticleSystem>().Play();
            }
        }



        while (goMainCharacter.localScale.y < targetVec1.x - 2f)
        {
            goMainCharacter.localScale = Vector3.Lerp(goMainCharacter.localScale, targetVec1, time);
            yield return end;
        }



        while (goMainCharacter.localScale.y > targetVec2.x + 2f)
        {
            goMainCharacter.localScale = Vector3.Lerp(goMainCharacter.localScale, targetVec2, time);
            yield return end;
        }

        goMainCharacter.localScale = targetVec2;
    }

    /// <summary>
    /// Only index 1 does extra work, redrawing the laurel and the graph. turnColorButton has no
    /// case for 1, so every bar button is left unhighlighted.
    /// </summary>
    public void buttonBarreMenu(int indice)
    {
        //Home
        if (indice == 0)
        {

        }

        //Characters
        else if (indice == 1)
        {
            displayLaurier();
            StartCoroutine(initialiseGraphic());
        }

        //Store
        else if (indice == 2)
        {

        }

        turnColorButton(indice);
    }

    /// <summary>
    /// Resets all three bar buttons, then highlights the one for the index: 0 is home, 2 scores, 3
    /// bonus. These match the panel numbers in switchPanel. Any other value leaves none
    /// highlighted.
    /// </summary>
    void turnColorButton(int indice)
    {
        Color colorBase = new Color(0.2f, 0.2f, 0.2f);
        Color colorSelect = new Color(0.6f, 0.6f, 0.6f);
        Color colorNormal = new Color(0.95f, 0.95f, 0.95f);

        GameObject.Find("Button Menu Home").GetComponent<Image>().color = colorNormal;
        GameObject.Find("Button Menu Scores").GetComponent<Image>().color = colorNormal;

        GameObject.Find("Button Menu Bonus").GetComponent<Image>().color = colorNormal;

        GameObject.Find("Button Menu Home").transform.GetChild(0).GetComponent<Image>().color = colorBase;
        GameObject.Find("Button Menu Scores").transform.GetChild(0).GetComponent<Image>().color = colorBase;
        GameObject.Find("Button Menu Bonus").transform.GetChild(0).GetComponent<Image>().color = colorBase;

        switch (indice)
        {
            case 0:
                GameObject.Find("Button Menu Home").GetComponent<Image>().color = colorSelect;
                GameObject.Find("Button Menu Home").transform.GetChild(0).GetComponent<Image>().color = Color.white;
                break;
            case 2:
                GameObject.Find("Button Menu Scores").GetComponent<Image>().color = colorSelect;
                GameObject.Find("Button Menu Scores").transform.GetChild(0).GetComponent<Image>().color = Color.white;
                break;
            case 3:
                GameObject.Find("Button Menu Bonus").GetComponent<Image>().color = colorSelect;
                GameObject.Find("Button Menu Bonus").transform.GetChild(0).GetComponent<Image>().color = Color.white;
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// After a 0.1 s delay it opens the page that holds the selected character. Selection 6 gives 6
    /// - 2 = 4. Selection -1 gives -1 - (-1) = 0, because C# remainder takes the dividend's sign.
    /// </summary>
    IEnumerator initialiseGraphic()
    {

        yield return new WaitForSeconds(0.1f);

        //On donne le meilleur score du personnage pour chaque panel
        int indicePersonnage = PlayerPrefs.GetInt("indicePersonnage");
        currentGraphicPersonnageDisplay = indicePersonnage - (indicePersonnage % 4);

        diplayScoreAndDiams();
    }

    /// <summary>
    /// Toggles the settings panel by flipping its Display bool.
    /// </summary>
    public void buttonSettings()
    {
        Animator currentAnimator = GameObject.Find("Panel Settings").GetComponent<Animator>();

        currentAnimator.SetBool(idDisplay, !currentAnimator.GetBool(idDisplay));

    }

    /// <summary>
    /// Moves the tick into the given slot, just after its first child, with fixed offsets. Because
    /// it also stores the selection and refreshes the skin, callers must pass a slot whose
    /// character is unlocked.
    /// </summary>
    void placerImgValideCharacter(int indice)
    {
        Transform panelScoreCharacter = GameObject.Find("Panel Score Character (" + indice + ")").transform;

        imgValide.SetParent(panelScoreCharacter);
        imgValide.SetSiblingIndex(1);

        imgValide.offsetMax = new Vector2(80f, 70f);
        imgValide.offsetMin = new Vector2(10f, 0f);

        PlayerPrefs.SetInt("indicePersonnage", indice + currentGraphicPersonnageDisplay);

        imgValide.gameObject.SetActive(true);

        SkinScene skinScene = GameObject.Find("SkinScene").GetComponent<SkinScene>();

        skinScene.setGoodPersonnage();
    }

    /// <summary>
    /// Shows the laurel on the best scorer's slot when that character is on this page. The modulo
    /// gives the slot because pages start at multiples of 4. A value of -1 lies below every page
    /// start, so the laurel is hidden.
    /// </summary>
    void displayLaurier()
    {
        //Affiche Image Laurier
        if (indicePersonnageMeilleurScore >= currentGraphicPersonnageDisplay && indicePersonnageMeilleurScore < currentGraphicPersonnageDisplay + 4)
        {
            int indice = indicePersonnageMeilleurScore % 4;
            imgLaurier.SetParent(GameObject.Find("Panel Score Character (" + indice + ")").transform);
            imgLaurier.transform.SetAsLastSibling();
            imgLaurier.localPosition = new Vector3(0, imgLaurier.localPosition.y, imgLaurier.localPosition.z);
            imgLaurier.gameObject.SetActive(true);

            //On remontre le stick
            imgLaurier.parent.GetChild(imgLaurier.parent.childCount - 2).transform.SetAsLastSibling();
        }
        else
        {
            imgLaurier.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the reveal panel, puts the character back in the home view at scale 65, and switches
    /// to the given tab.
    /// </summary>
    public void returnToMenu(int tab)
    {
        StartCoroutine(DisablePanelDeleyed(panelMore[0], "Panel New Character Out"));

        goMainCharacter.SetParent(GameObject.Find("Panel Character").transform);

        goMainCharacter.localScale = Vector3.one * 65f;
        goMainCharacter.localPosition = new Vector3(-116f, 130f, -133f);

        turnColorButton(tab);
        buttonSwitchPanel(tab);
    }

    /// <summary>
    /// Leaves the reveal. After the first character it goes to the home tab; otherwise it opens the
    /// scores page that holds the new character and highlights the scores button.
    /// </summary>
    public void returnToGraphic()
    {
        goMainCharacter.SetParent(GameObject.Find("Panel Current Character").transform);

        goMainCharacter.localPosition = new Vector3(0, -175f, -80f);

        particleFirework.SetActive(false);

        if (PlayerPrefs.GetInt("indicePersonnage") == 0)
        {
            returnToMenu(0);
        }
        else
        {
            StartCoroutine(DisablePanelDeleyed(panelMore[0], "Panel New Character Out"));

            //On donne le meilleur score du personnage pour chaque panel
            indicePersonnage = PlayerPrefs.GetInt("indicePersonnage");

            // Clamped so the page start and the names lookup never see -1.
            if (indicePersonnage < 0)
            {
                indicePersonnage = 0;
            }


            currentGraphicPersonnageDisplay = indicePersonnage - (indicePersonnage % 4);

            diplayScoreAndDiams();
            setPanelDot();
            turnColorButton(2);
            GameObject.Find("Text Name Character").GetComponent<Text>().text = GameObject.Find("Character Manager").GetComponent<CharacterManager>().names[indicePersonnage];
        }
    }


    /// <summary>
    /// Toggles the feedback panel when it is assigned.
    /// </summary>
    public void displayFeedbackPanel()
    {
        if (panelSendFeedback != null)
        {
            if (panelSendFeedback.activeSelf)
            {
                panelSendFeedback.SetActive(false);
            }
            else
            {
                panelSendFeedback.SetActive(true);
            }
        }
    }

    public void retrySendFeedback()
    {
        if (panelSendFeedback != null)
        {
            // Hides child 1 and shows child 0 again, so the send form can be reused.
            panelSendFeedback.transform.GetChild(1).gameObject.SetActive(false);
            panelSendFeedback.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void goToTwitter()
    {
        // Opens the external page through Application.OpenURL.
        Application.OpenURL("https://twitter.com/example_studio");
    }

    public void goToSite()
    {
        Application.OpenURL("http://www.game-site.example/");
    }

    public void goToPlayStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    /// <summary>
    /// Advances a page only if a next page exists (start below 16) and its first character is
    /// unlocked (start &lt;= max - 4). With max 9 and start 4, the page moves to 8. With max 7 it
    /// stays at 4. The graph is redrawn either way.
    /// </summary>
    public void goNextCharacters()
    {
        if (currentGraphicPersonnageDisplay < 16 && currentGraphicPersonnageDisplay <= PlayerPrefs.GetInt("indicePersonnageMax") - 4)
        {
            currentGraphicPersonnageDisplay += 4;
        }

        diplayScoreAndDiams();

        displayLaurier();
    }

    public void goPreviousCharacters()
    {
        if (currentGraphicPersonnageDisplay > 0)
        {
            currentGraphicPersonnageDisplay -= 4;
        }

        diplayScoreAndDiams();

        displayLaurier();
    }

    /// <summary>
    /// Closes a panel and deactivates it once the named closed state is reached. If Display is set
    /// back to true meanwhile, the wait ends and the object stays active. "ButtonOKDiams" takes a
    /// shortcut: it sets the integer parameter and deactivates after 0.2 s, so the later block is
    /// skipped because the object is no longer active.
    /// </summary>
    IEnumerator DisablePanelDeleyed(Animator anim, string stateClosed)
    {
        if (stateClosed == "ButtonOKDiams")
        {
            anim.SetInteger("Display", 0);
            yield return new WaitForSeconds(0.2f);
            anim.gameObject.SetActive(false);
        }

        if (anim.gameObject.activeSelf)
        {
            anim.SetBool(idDisplay, false);

            bool closedStateReached = false;
            bool wantToClose = true;
            while (!closedStateReached && wantToClose)
            {
                // The state name is only checked outside transitions, so a blend into the closed
                // state does not count as reached.
                if (!anim.IsInTransition(0))
                    closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(stateClosed);

                wantToClose = !anim.GetBool(idDisplay);

                yield return new WaitForEndOfFrame();
            }

            if (wantToClose)
            {
                anim.gameObject.SetActive(false);
            }

        }
    }

    //Button Multiplayer
    public void setMultiplayer()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    /// <summary>
    /// Flips SoundOn between 0 and 1 and shows child 0 of the sound button when on. A missing key
    /// reads as 0, so the first press turns sound on.
    /// </summary>
    public void setSound()
    {
        if (PlayerPrefs.GetInt("SoundOn") == 0)
        {
            PlayerPrefs.SetInt("SoundOn", 1);
            GameObject.Find("Button Sound").transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("SoundOn", 0);
            GameObject.Find("Button Sound").transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    //***********Character Progress Graphic********Modification***********
    public void unlockNewPerso()
    {
        //Si le joueur a assez de diamants et que le joueur a pas encore réussit le jeu et s'il le reste
        if (PlayerPrefs.GetInt("Diams") >= 100 && PlayerPrefs.GetInt("PlusDePersoADebloquer") != 1)
        {
            GameObject.Find("SkinScene").GetComponent<SkinScene>().unloadAssets();
            PlayerPrefs.SetInt("wantANewPerso", 1);
            SceneManager.LoadScene("Menu");
        }
    }

    //Main Menu : Button selection character
    public void buttonCharactersSelect()
    {

        string nameButton = EventSystem.current.currentSelectedGameObject.name;

        int selectButton = 0;

        if (nameButton[9] == ')')
        {
            selectButton = int.Parse(nameButton[8] + string.Empty);
        }
        else
        {
            selectButton = int.Parse(nameButton[9] + string.Empty) + 10;
        }

        if (selectButton <= PlayerPrefs.GetInt("indicePersonnageMax"))
        {
            PlayerPrefs.SetInt("indicePersonnage", selectButton);

            SkinScene skinScene = GameObject.Find("SkinScene").GetComponent<SkinScene>();
            skinScene.setGoodPersonnage();

            GameObject.Find("Text Name Character").GetComponent<Text>().text = GameObject.Find("Character Manager").GetComponent<CharacterManager>().names[selectButton];

            GameObject.Find("Link").GetComponent<Link>().spriteIconCharacter = imgMainCharacter[selectButton];
        }
    }

    /// <summary>
    /// The argument is a slot from 0 to 3 on the current page. An unlocked character there becomes
    /// the selection, and the tick moves to it.
    /// </summary>
    public void buttonGraphicCharacterSelect(int barre)
    {

        int indiceSelect = currentGraphicPersonnageDisplay + barre;


        if (indiceSelect <= PlayerPrefs.GetInt("indicePersonnageMax"))
        {
            PlayerPrefs.SetInt("indicePersonnage", indiceSelect);

            GameObject.Find("Text Name Character").GetComponent<Text>().text = GameObject.Find("Character Manager").GetComponent<CharacterManager>().names[indiceSelect];

            GameObject.Find("Link").GetComponent<Link>().spriteIconCharacter = imgMainCharacter[indiceSelect];

            placerImgValideCharacter(barre);
        }

    }

    //***********Character Progress Graphic ********Modification***********
    public void buttonSwitchPanel(int targetPanel)
    {
        StartCoroutine(switchPanel(targetPanel));
        turnColorButton(targetPanel);
    }

    /// <summary>
    /// Waits, like waitForLoadGame, until the transition covers the screen, then sets the panel
    /// animators while hidden and lowers the transition. Home takes an integer: 0 shows it, -1 and
    /// 1 move it aside for scores and bonus.
    /// </summary>
    IEnumerator switchPanel(int targetPanel)
    {
        animTransition.gameObject.SetActive(true);
        animTransition.SetBool(idDisplay, true);
        bool closedStateReached = false;
        bool wantToClose = true;
        while (!closedStateReached && wantToClose)
        {
            if (!animPanelFullNewCharacter.IsInTransition(0))
                closedStateReached = animTransition.GetCurrentAnimatorStateInfo(0).IsName("Panel Transition In");

            wantToClose = animTransition.GetBool(idDisplay);

            yield return new WaitForEndOfFrame();
        }

        switch (targetPanel)
        {
            case 0:
                panelHome.GetComponent<Animator>().SetInteger(idDisplay, 0);
                panelStats.GetComponent<Animator>().SetBool(idDisplay, false);
                panelUpgrade.GetComponent<Animator>().SetBool(idDisplay, false);
                break;
            case 2:
                panelHome.GetComponent<Animator>().SetInteger(idDisplay, -1);
                panelStats.GetComponent<Animator>().SetBool(idDisplay, true);
                panelUpgrade.GetComponent<Animator>().SetBool(idDisplay, false);
                break;
            case 3:
                panelHome.GetComponent<Animator>().SetInteger(idDisplay, 1);
                panelStats.GetComponent<Animator>().SetBool(idDisplay, false);
                panelUpgrade.GetComponent<Animator>().SetBool(idDisplay, true);
                // Find returns null once the notification is inactive, so this hides it only on
                // the first visit.
                if (GameObject.Find("Panel Notif New Upgrade") != null)
                {
                    GameObject.Find("Panel Notif New Upgrade").SetActive(false);
                }
                break;
            default:
                break;
        }
        StartCoroutine(DisablePanelDeleyed(animTransition, "Panel Transition Out"));
        yield return null;
    }

    /// <summary>
    /// Marks no character and a tutorial run, then loads the game.
    /// </summary>
    public void tutoAgain()
    {
        PlayerPrefs.SetInt("indicePersonnage", -1);
        PlayerPrefs.SetInt("tutoPartie", 1);
        goToGame();
    }

    /// <summary>
    /// Levels run from 0 to 5, so level 3 fills 0.6 of the bar.
    /// </summary>
    void afficherBonus()
    {
        imgProgressBarUpgrade[0].fillAmount = PlayerPrefs.GetInt("BonusRushLevel") / 5f;
        imgProgressBarUpgrade[1].fillAmount = PlayerPrefs.GetInt("BonusBombeLevel") / 5f;
        imgProgressBarUpgrade[2].fillAmount = PlayerPrefs.GetInt("BonusMissileLevel") / 5f;
        imgProgressBarUpgrade[3].fillAmount = PlayerPrefs.GetInt("BonusPhantomLevel") / 5f;
    }

    /// <summary>
    /// Each call with a key available deducts one key after the switch. A level goes up only while
    /// it is below 5. All three displays are redrawn afterwards.
    /// </summary>
    public void upgradeBonus(int indiceBonus)
    {
        if (PlayerPrefs.GetInt("KeyUpgrade") > 0)
        {
            switch (indiceBonus)
            {
                case 0:
                    if (PlayerPrefs.GetInt("BonusRushLevel") < 5 || !PlayerPrefs.HasKey("BonusRushLevel"))
                    {
                        PlayerPrefs.SetInt("BonusRushLevel", PlayerPrefs.GetInt("BonusRushLevel") + 1);
                    }
                    else
                    {
                        Debug.Log("Oui : " + PlayerPrefs.GetInt("BonusRushLevel"));
                    }
                    break;
                case 1:
                    if (PlayerPrefs.GetInt("BonusBombeLevel") < 5 || !PlayerPrefs.HasKey("BonusBombeLevel"))
                    {
                        PlayerPrefs.SetInt("BonusBombeLevel", PlayerPrefs.GetInt("BonusBombeLevel") + 1);
                    }
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("BonusMissileLevel") < 5 || !PlayerPrefs.HasKey("BonusMissileLevel"))
                    {
                        PlayerPrefs.SetInt("BonusMissileLevel", PlayerPrefs.GetInt("BonusMissileLevel") + 1);
                    }
                    break;
                case 3:
                    if (PlayerPrefs.GetInt("BonusPhantomLevel") < 5 || !PlayerPrefs.HasKey("BonusPhantomLevel"))
                    {
                        PlayerPrefs.SetInt("BonusPhantomLevel", PlayerPrefs.GetInt("BonusPhantomLevel") + 1);
                    }
                    break;
                default:
                    break;
            }
            PlayerPrefs.SetInt("KeyUpgrade", PlayerPrefs.GetInt("KeyUpgrade") - 1);
        }
        else
        {
            Debug.LogError("On a plus plus de clé !");
        }
        afficherBonus();
        afficherButtonUpgrade();
        afficherNbKey();
    }

    /// <summary>
    /// Deleting the keys makes each level read 0 again; nothing is redrawn here.
    /// </summary>
    public void reinitialiserBonus()
    {
        PlayerPrefs.DeleteKey("BonusRushLevel");
        PlayerPrefs.DeleteKey("BonusBombeLevel");
        PlayerPrefs.DeleteKey("BonusMissileLevel");
        PlayerPrefs.DeleteKey("BonusPhantomLevel");
    }

    /// <summary>
    /// Enables every upgrade button while keys remain, then disables any bonus already at level 5.
    /// </summary>
    void afficherButtonUpgrade()
    {
        //Si le joueur a suffisament de clé pour faire une amélioration
        if (PlayerPrefs.GetInt("KeyUpgrade") > 0)
        {
            for (int i = 0; i < 4; i++)
            {
                buttonUpgrade[i].GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                buttonUpgrade[i].GetComponent<Button>().interactable = false;
            }
        }

        //Si le joueur a finit de remplir la jauge de cette amélioration 
        if (PlayerPrefs.GetInt("BonusRushLevel") >= 5)
        {
            buttonUpgrade[0].GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt("BonusBombeLevel") >= 5)
        {
            buttonUpgrade[1].GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt("BonusMissileLevel") >= 5)
        {
            buttonUpgrade[2].GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt("BonusPhantomLevel") >= 5)
        {
            buttonUpgrade[3].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Adds one key and redraws the count and the buttons.
    /// </summary>
    public void newKey()
    {
        PlayerPrefs.SetInt("KeyUpgrade", PlayerPrefs.GetInt("KeyUpgrade") + 1);
        afficherNbKey();
        afficherButtonUpgrade();
    }
    void afficherNbKey()
    {
        txtNbKey.text = string.Empty + PlayerPrefs.GetInt("KeyUpgrade");
    }

    /// <summary>
    /// Steps the arena within 0 to 3, updating its name and icon only when it changes, then redraws
    /// the purchase panel and the dots.
    /// </summary>
    public void buttonArene(bool goNext)
    {
        if (goNext)
        {
            if (PlayerPrefs.GetInt("Arene") < 3)
            {
                PlayerPrefs.SetInt("Arene", PlayerPrefs.GetInt("Arene") + 1);
                GameObject.Find("Text Arene").GetComponent<Text>().text = nomArene[PlayerPrefs.GetInt("Arene")];
                GameObject.Find("Image Arene").GetComponent<Image>().sprite = imgIconArene[PlayerPrefs.GetInt("Arene")];
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Arene") > 0)
            {
                PlayerPrefs.SetInt("Arene", PlayerPrefs.GetInt("Arene") - 1);
                GameObject.Find("Text Arene").GetComponent<Text>().text = nomArene[PlayerPrefs.GetInt("Arene")];
                GameObject.Find("Image Arene").GetComponent<Image>().sprite = imgIconArene[PlayerPrefs.GetInt("Arene")];
            }
        }

        displayPanelPlayAchat();

        setPanelDotArena();
    }

    /// <summary>
    /// Arena 0 is always playable. Others need their own flag, for example "2AreneAvailable" set to
    /// 1 for arena 2. A playable arena shows the play panel and is handed to Link; a locked one
    /// shows the purchase panels with the diamond count.
    /// </summary>
    public void displayPanelPlayAchat()
    {
        if (PlayerPrefs.GetInt("Arene") == 0 || PlayerPrefs.GetInt(PlayerPrefs.GetInt("Arene") + "AreneAvailable") == 1)
        {
            panelPlayAchat[0].SetActive(true);
            panelPlayAchat[1].SetActive(false);
            panelPlayAchat[2].SetActive(false);

            setLinkArene();

            goIconLockArene.SetActive(false);
        }
        else
        {
            panelPlayAchat[0].SetActive(false);
            panelPlayAchat[1].SetActive(true);
            panelPlayAchat[2].SetActive(true);

            GameObject.Find("Text Diams").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("Diams");

            goIconLockArene.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 400 diamonds and unlocks the arena currently shown.
    /// </summary>
    public void buyAreneWithDiams()
    {
        //Ajout d'une monnaie : le Diams

        //Si le joueur a assez de monnaie pour acheter l'amélioration
        if (PlayerPrefs.GetInt("Diams") >= 400)
        {
            PlayerPrefs.SetInt("Diams", PlayerPrefs.GetInt("Diams") - 400);
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("Arene") + "AreneAvailable", 1);
            displayPanelPlayAchat();
        }
        else
        {
            Debug.Log("Pas assez de diams");
        }
    }

    /// <summary>
    /// Stores the arena's wall objects and ground texture on the Link object, indexed by the stored
    /// arena.
    /// </summary>
    void setLinkArene()
    {
        GameObject.Find("Link").GetComponent<Link>().goUpBuilding = wallHaut[PlayerPrefs.GetInt("Arene")];
        GameObject.Find("Link").GetComponent<Link>().goDownBuilding = wallBas[PlayerPrefs.GetInt("Arene")];
        GameObject.Find("Link").GetComponent<Link>().textureGround = textureGroundArene[PlayerPrefs.GetInt("Arene")];
    }

    /// <summary>
    /// Tints the current page's dot (start / 4) and gives the lock sprite to pages with no unlocked
    /// character. (max + 4) / 4 counts the pages that hold unlocked ones: max 5 gives 2, so dots 2
    /// and up get the lock.
    /// </summary>
    void setPanelDot()
    {
        //On met tout blanc
        for (int i = 0; i < panelDots.childCount; i++)
        {
            panelDots.GetChild(i).GetComponent<Image>().color = Color.white;
        }

        //On modifie la couleur du bon dot
        int indice = (currentGraphicPersonnageDisplay / 4);
        panelDots.GetChild(indice).GetComponent<Image>().color = new Color(0, 1, 1);

        //On modifie le sprite de chaque dot pour montrer les characters qui soont pas disponibles
        for (int i = (PlayerPrefs.GetInt("indicePersonnageMax") + 4) / 4; i < panelDots.childCount; i++)
        {
            panelDots.GetChild(i).GetComponent<Image>().sprite = imgIconDotLock;
        }
    }

    void setPanelDotArena()
    {
        // This local shadows the panelDots field and holds the arena dots, one per arena.
        Transform panelDots = GameObject.Find("Panel Dot Arena").transform;

        //On met tout blanc
        for (int i = 0; i < panelDots.childCount; i++)
        {
            panelDots.GetChild(i).GetComponent<Image>().color = Color.white;
        }

        //On modifie la couleur du bon dot
        int indice = PlayerPrefs.GetInt("Arene");
        panelDots.GetChild(indice).GetComponent<Image>().color = new Color(0, 1, 1);
    }

    //Modification
    public void closePanelMsg()
    {
        panelMsg.SetActive(false);
    }

    /// <summary>
    /// The same message panel serves both plain messages and the options view; this shows the text
    /// part.
    /// </summary>
    public void setPanelMessage(string msg)
    {
        panelMsg.SetActive(true);
        panelUnderMsg.SetActive(true);
        panelUnderOption.SetActive(false);
        txtMsg.text = msg;
    }

    public void setPanelOptions()
    {
        panelMsg.SetActive(true);
        panelUnderMsg.SetActive(false);
        panelUnderOption.SetActive(true);

        imgValideOptionBonus[0].SetActive(false);
        imgValideOptionBonus[1].SetActive(false);
        imgValideOptionBonus[PlayerPrefs.GetInt("UseBonus")].SetActive(true);
    }

    /// <summary>
    /// The value indexes a two-entry array, so only 0 or 1 are valid.
    /// </summary>
    public void buttonOptionUseBonus(int useBonus)
    {
        PlayerPrefs.SetInt("UseBonus", useBonus);

        imgValideOptionBonus[0].SetActive(false);
        imgValideOptionBonus[1].SetActive(false);
        imgValideOptionBonus[PlayerPrefs.GetInt("UseBonus")].SetActive(true);
    }
}
