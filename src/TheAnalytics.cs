using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Sends the game's custom analytics events: the end of a game, a fatal error and a new
/// character.
/// </summary>
public class TheAnalytics : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void onLevelStopped(int score, bool record, int indicePersonnage)
    {
        Analytics.CustomEvent("levelStopped", new Dictionary<string, object>
        {
            { "score", score },
            { "record", record },
            { "indicePersonnage", indicePersonnage }
        });
    }

    public void fatalError(string message)
    {
        Analytics.CustomEvent("fatalError", new Dictionary<string, object>
        {
            { "message", message }
        });
    }

    public void debloqueUnNouveauPerso(int indicePersonnage)
    {
        Analytics.CustomEvent("debloqueUnNouveauPerso", new Dictionary<string, object>
        {
            { "indicePersonnage", indicePersonnage }
        });
    }
}
