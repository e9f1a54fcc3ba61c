/*
 * Arms a bomb that waits one second, switches its collider on for a tenth of a second so each
 * object tagged "brick" that it touches is passed to DecorManager.destroyBloc, and then
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class Bombe : MonoBehaviour {

    IEnumerator coroutineExplose;
    WaitForSeconds wait = new WaitForSeconds(1f);
    DecorManager decorManager;
    Collider2D col;

    void Awake()
    {
        decorManager = GameObject.Find("DecorManager").GetComponent<DecorManager>();
        col = transform.GetComponent<Collider2D>();
        col.enabled = false;
    }

    public void lanceExplosion()
    {
        // Re-arming stops the countdown already running, so one timer restarts from a full second,
        // and the collider stays off until that timer runs out.
        if (coroutineExplose != null)
        {
            StopCoroutine(coroutineExplose);
        }

        coroutineExplose = waitForExplose();
        StartCoroutine(coroutineExplose);
        col.enabled = false;
    }
    void explose()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("brick"))
        {
            decorManager.destroyBloc(other.gameObject);
        }
    }

	IEnumerator waitForExplose()
    {
        yield return wait;

        col.enabled = true;

        yield return new WaitForSeconds(0.1f);

        explose();
    }
}
