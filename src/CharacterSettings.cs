/*
 * Holds static stat tables for the 20 characters. Each array holds a tier from 0 to 2 per
 * character index, and each getter reads the saved "indicePersonnage", looks up that tier and
 * turns it into a value. An index outside 0 to 19, such as -1, skips the tables and returns a
 * fixed fallback. For index 5, speed tier 0 gives 0.075, turn speed tier 2 gives 6.5, turn force
 * tier 2 gives 12 and size tier 0 gives 0.56.
 */
using UnityEngine;


public class CharacterSettings : MonoBehaviour {

    private static int[] turnSpeed = {0,1,0,1,0,2,1,0,1,2,1,0,0,2,0,1,2,0,2,1 };
    private static int[] turnForce = { 1, 1, 0, 0, 0, 2, 1, 0, 2, 1, 0, 2, 0, 1, 0, 2, 0, 1, 1, 2 };

    private static int[] speed = { 0, 1, 2, 0, 2, 0, 1, 1, 2, 0, 1, 1, 2, 0, 1, 2, 0, 1, 0, 2 };

    private static int[] proba = { 0, 2, 1, 0, 2, 0, 1, 1, 0, 1, 2, 2, 1, 0, 2, 1, 1, 2, 0, 2 };

    private static int[] size = { 1, 2, 1, 0, 2, 0, 1, 1, 0, 1, 2, 2, 1, 0, 2, 1, 1, 2, 0, 2 };

    /// <summary>
    /// When set, DecorManager.spawnBonus skips its one-in-four roll and spawns a bonus every time
    /// its other conditions hold.
    /// </summary>
    public static bool test = false;

    /// <summary>
    /// Tiers 0, 1 and 2 give 0.075, 0.08 and 0.085. The out-of-range fallback 0.08 equals tier 1,
    /// not the first character's 0.075.
    /// </summary>
    public static float getSpeed()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");

        if (indice >= 0 && indice < 20)
        {
            switch (speed[indice])
            {
                case 0:
                    return 0.075f;
                case 1:
                    return 0.08f;
                case 2:
                    return 0.085f;
                default:
                    return 0.05f;
            }
        }
        else
        {
            return 0.08f;
        }
    }

    /// <summary>
    /// The out-of-range fallback 5 is below every tier's value, while getTurnForce falls back to
    /// 10, its tier 1 value.
    /// </summary>
    public static float getTurnSpeed()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");

        if (indice >= 0 && indice < 20)
        {
            switch (turnSpeed[indice])
            {
                case 0:
                    return 5.5f;
                case 1:
                    return 6f;
                case 2:
                    return 6.5f;
                default:
                    return 5f;
            }
        }
        else
        {
            return 5f;
        }
    }

    public static float getTurnForce()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");

        if (indice >= 0 && indice < 20)
        {
            switch (turnForce[indice])
            {
                case 0:
                    return 8f;
                case 1:
                    return 10f;
                case 2:
                    return 12f;
                default:
                    return 10f;
            }
        }
        else
        {
            return 10f;
        }
    }

    /// <summary>
    /// The fallback 0.6 matches tier 1, which is also the first character's size.
    /// </summary>
    public static float getSize()
    {
        int indice = PlayerPrefs.GetInt("indicePersonnage");

        if (indice >= 0 && indice < 20)
        {
            switch (size[indice])
            {
                case 0:
                    return 0.56f;
                case 1:
                    return 0.6f;
                case 2:
                    return 0.64f;
                default:
                    return 0.6f;
            }
        }
        else
        {
            return 0.6f;
        }
    }

    /// <summary>
    /// DecorManager.Awake reads this once per scene. Tiers 0, 1 and 2 give 1, 2 and 3, and an
    /// out-of-range index gives 3.
    /// </summary>
    public static int getProbaPlacementProche()
    {

        int indice = PlayerPrefs.GetInt("indicePersonnage");

        if (indice >= 0 && indice < 20)
        {
            switch (proba[indice])
            {
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 3;
                default:
                    return 3;
            }
        }
        else
        {
            return 3;
        }
    }
}
