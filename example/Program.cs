// The start: does the host's part for the splash scene "First", as the engine would load it, runs
// frames until the menu is loaded, then saves PlayerPrefs as the engine does on quit.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Console.WriteLine(PlayerPrefs.HasKey("NbPartie") ? "Later launch" : "First launch");

GameObject goFirst = new GameObject("First");
goFirst.SetActive(false);
First first = goFirst.AddComponent<First>();
first.goLogoRocket = new GameObject("Image Logo Rocket");
first.goTextWelcome = new GameObject("Text Welcome");
first.goTextWelcome.SetActive(false);
new GameObject("Link").AddComponent<Link>();
new GameObject("The Analytics").AddComponent<TheAnalytics>();
goFirst.SetActive(true);

float now = 0f;
while (SceneManager.GetActiveScene().name != "Menu")
{
    bool welcome = first.goTextWelcome.activeSelf;
    now = Time.time;
    Engine.Frame();
    if (!welcome && first.goTextWelcome.activeSelf)
    {
        Debug.Log($"{now:0.00} s: logo hidden, welcome text shown");
    }
}

Debug.Log($"{now:0.00} s: scene {SceneManager.GetActiveScene().name} loaded");
PlayerPrefs.Save();
