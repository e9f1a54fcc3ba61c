/*
 * Counts the gems picked up in the current game and saves the results on death. It saves the gem
 * total and the character's score and high score under keys built from the saved "name", plus a
 * record flag. It also writes per-character stats under keys built from the saved index, and
 * lowers the shared PremierPas countdown.
 */
using UnityEngine;

public class DiamsManager : MonoBehaviour {

    /// <summary>
    /// Counts gems from this game only. totalDiams is the saved total read once in Awake, and the
    /// UI shows the sum of the two.
    /// </summary>
    private int currentDiams = 0;
    private int totalDiams;
    private myUI theMyUI;

    void Awake()
    {
        theMyUI = GameObject.Find("myUI").GetComponent<myUI>();
        totalDiams = PlayerPrefs.GetInt("Diams");
    }

    ///<summary>
    ///Ajout d'un diams récupéré
    ///</summary>
    public void addDiams()
    {
        currentDiams = currentDiams + 1;
        theMyUI.updateTextDiams(totalDiams + currentDiams);
    }

    ///<summary>
    ///Mort, on enregistre les meilleurs scores et le nombre de diams récupérés
    ///</summary>
    public int die()
    {
        // Adds this game's gems to the saved total as it stands now, not to the copy read in
        // Awake.
        PlayerPrefs.SetInt("Diams", PlayerPrefs.GetInt("Diams") + currentDiams);
        bool record = false;
        bool noDiams = false;
        string name = PlayerPrefs.GetString("name");

        // Without a Score key the character has no saved result, so this score becomes its high
        // score directly.
        if (PlayerPrefs.HasKey(name + "Score"))
        {

            // Because the test is strict, a tie counts as a new high score. Example: a high score
            // of 15 and a score of 12 keep 15. A high score of 8 and a score of 12 write 12 and
            // set the record flag, because 12 is above 10. A score of 10 or less is still saved
            // but sets noDiams instead.
            if (PlayerPrefs.GetInt(name + "HighScore") > PlayerPhysics.scoreNbBrique)
            {
                PlayerPrefs.SetInt(name + "NewHighScore", 0);
            }
            else
            {
                //Sauvegarde du highscore
                if (PlayerPhysics.scoreNbBrique > 10)
                {
                    PlayerPrefs.SetInt(name + "HighScore", PlayerPhysics.scoreNbBrique);

                    PlayerPrefs.SetInt(name + "NewHighScore", 1);
                    record = true;
                }
                else
                {
                    PlayerPrefs.SetInt(name + "HighScore", PlayerPhysics.scoreNbBrique);
                    PlayerPrefs.SetInt(name + "NewHighScore", 0);
                    record = false;
                    noDiams = true;
                }
            }

            PlayerPrefs.SetInt(name + "Score", PlayerPhysics.scoreNbBrique);
        }
        else
        {
            PlayerPrefs.SetInt(name + "Score", PlayerPhysics.scoreNbBrique);
            PlayerPrefs.SetInt(name + "HighScore", PlayerPhysics.scoreNbBrique);
            if (PlayerPhysics.scoreNbBrique > 10)
            {
                PlayerPrefs.SetInt(name + "NewHighScore", 1);
                record = true;
            }
            else
            {

                PlayerPrefs.SetInt(name + "NewHighScore", 0);
                noDiams = true;
            }
        }

        theMyUI.displayButtonRecommancer();

        if (PlayerPrefs.GetInt("indicePersonnage") != -1)
        {
            theMyUI.displaySuperScore(PlayerPhysics.scoreNbBrique,record,noDiams);
        }

        // PremierPas starts at 30 in First, and once it reaches 0 or below, DecorManager lets
        // bonuses appear.
        PlayerPrefs.SetInt("PremierPas", PlayerPrefs.GetInt("PremierPas") - PlayerPhysics.scoreNbBrique);

        //the Analytics
        GameObject.Find("The Analytics").GetComponent<TheAnalytics>().onLevelStopped(PlayerPhysics.scoreNbBrique,record, PlayerPrefs.GetInt("indicePersonnage"));

        // The stats use the raw index, so an index of -1 writes its own "-1-" keys.
        int perso = PlayerPrefs.GetInt("indicePersonnage");
        PlayerPrefs.SetInt(perso + "-PersonnageNbPartie", PlayerPrefs.GetInt(perso + "-PersonnageNbPartie") + 1);
        PlayerPrefs.SetInt(perso + "-PersonnageNbBounce", PlayerPrefs.GetInt(perso + "-PersonnageNbBounce") + PlayerPhysics.scoreNbBrique);
        PlayerPrefs.SetInt(perso + "-PersonnageMeilleurScore", PlayerPrefs.GetInt(name + "HighScore"));



        return PlayerPhysics.scoreNbBrique;
    }
}
