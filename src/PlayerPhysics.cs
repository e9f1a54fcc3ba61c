using UnityEngine;

/// <summary>
/// What the player touches: the goal scores and lays a brick, the gem and the bonus are picked up,
/// and a brick ends the game.
/// </summary>
public class PlayerPhysics : MonoBehaviour {

    /// <summary>
    /// Bricks laid this game.
    /// </summary>
    public static int scoreNbBrique;

    private DecorManager decorManager;
    private DiamsManager diamsManager;
    private myUI theMyUI;
    private bool isDead = false;

    void Awake()
    {
        scoreNbBrique = 0;
        decorManager = GameObject.Find("DecorManager").GetComponent<DecorManager>();
        diamsManager = GameObject.Find("DecorManager").GetComponent<DiamsManager>();
        theMyUI = GameObject.Find("myUI").GetComponent<myUI>();
        theMyUI.updateTextScore();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform == decorManager.goal)
        {
            scoreNbBrique++;
            theMyUI.displayScore(scoreNbBrique);
            decorManager.newBrique();
            decorManager.spawnDiams();
            decorManager.spawnBonus(0);
        }
        else if (other.transform == decorManager.diams)
        {
            diamsManager.addDiams();
            decorManager.diamsExplode();
            decorManager.hideDiams();
        }
        else if (other.transform == decorManager.bonus)
        {
            theMyUI.addBonus(decorManager.hideBonus());
        }
        else if (other.CompareTag("brick") && !isDead)
        {
            // Only the first brick touched ends the game.
            isDead = true;
            diamsManager.die();
            StartCoroutine(theMyUI.setFinish());
        }
    }
}
