/*
 * Keeps one Personnage per entry of names, and keeps each character's progress in PlayerPrefs
 * under keys built from the character's name. A character counts as unlocked once its
 * "<name>Score" key exists. Awake builds the list and writes a zero score for the first character,
 * so that character starts unlocked. setCurrentPersonnage then activates the character picked by
 * the saved "indicePersonnage" index.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {

    public Personnage[] personnage = new Personnage[20];
    public string[] names = { "Teddy", "Mama", "Ching", "Paprika", "Boss", "Jacques", "Ski", "Student", "Butler", "Jeffrey", "Bucheron","Teacher","Pablo","Luis","Baby","Bonaventure","Jose", "Nguyen", "Snowman", "Bob" };

    void Awake()
    {
        // personnage and names both hold 20 entries, and the loop follows personnage's length, so
        // names must be at least as long.
        for (int x = 0; x < personnage.Length; x++)
        {
            personnage[x] = new Personnage(names[x]);
        }

        if (!personnage[0].isUnlock())
        {
            personnage[0].saveScore(0);
        }
    }

    public void setCurrentPersonnage()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");
        // An index of -1 is clamped to the first character, here and in getName.
        if (indice < 0)
        {
            indice = 0;
        }

        personnage[indice].setPersonnage();
    }

    public string getName()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");
        if (indice < 0)
        {
            indice = 0;
        }

        return names[indice];
    }

    public class Personnage {

        private string name;
        public GameObject skin;

        public Personnage(string parName)
        {
            name = parName;
        }

        public void saveScore(int score){

            PlayerPrefs.SetInt(name + "Score", score);
        }
        public bool isUnlock()
        {
            return PlayerPrefs.HasKey(name + "Score");
        }

        public int getHighScore()
        {
            return PlayerPrefs.GetInt(name + "HighScore");
        }
        public void setPersonnage()
        {
            PlayerPrefs.SetString("currentObjectMainGround", string.Empty);
            PlayerPrefs.SetString("currentObjectSecondGround", string.Empty);

            PlayerPrefs.SetString("name", name);
            // Resetting the score to 0 also creates the key that isUnlock checks, so choosing a
            // character unlocks it.
            PlayerPrefs.SetInt(name + "Score", 0);
        }
    }


}
