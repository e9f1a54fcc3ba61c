/*
 * Shows the launch screen and then loads the Menu scene. When there is no NbPartie key it treats
 * this as a first launch: it seeds the saved counters, including PremierPas at 30, and after the 2
 * s logo shows the welcome text for 3 s. Otherwise it waits 2 s before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class First : MonoBehaviour {

    public GameObject goTextWelcome;
    public GameObject goLogoRocket;

    void Start()
    {
        if (!PlayerPrefs.HasKey("NbPartie"))
        {
            PlayerPrefs.SetInt("NbPartie", 0);
            PlayerPrefs.SetInt("TutoCompris", 0);
            PlayerPrefs.SetInt("PremierPas", 30);
            PlayerPrefs.SetInt("Etape", 0);

            StartCoroutine(welcome());
        }
        else
        {

            StartCoroutine(waitForStart());
        }
    }

    private IEnumerator waitForStart()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Menu");
    }

    private IEnumerator welcome()
    {
        yield return new WaitForSeconds(2f);
        goLogoRocket.SetActive(false);
        goTextWelcome.SetActive(true);
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Menu");
    }
}
