/*
 * Plays a rewarded video for an ad zone and reports the outcome to the object named myUI. If the
 * zone has no video ready, dispAdsFail gets a message at once. Otherwise the ads service calls
 * HandleShowResult back, which maps the result to a reward or a failure.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded video from the watch-ads notification and hands its result to myUI.
/// </summary>
public class Advetising : MonoBehaviour {

    public void ShowAd(string zone)
    {
        if (!Advertisement.IsReady(zone))
        {
            GameObject.Find("myUI").GetComponent<myUI>().dispAdsFail("No video available, try again later");
            return;
        }

        Advertisement.Show(zone, new ShowOptions { resultCallback = HandleShowResult });
    }

    private void HandleShowResult(ShowResult result)
    {
        // myUI is looked up by name when the result arrives, so an active object named myUI must
        // exist at that moment.
        myUI theMyUI = GameObject.Find("myUI").GetComponent<myUI>();

        switch (result)
        {
            case ShowResult.Finished:
                theMyUI.getRewarded(1);
                break;
            case ShowResult.Skipped:
                theMyUI.echecMassifAds(true);
                break;
            case ShowResult.Failed:
                theMyUI.echecMassifAds(false);
                break;
        }
    }
}
