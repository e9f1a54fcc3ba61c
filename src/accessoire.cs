/*
 * Exposes a public array of twenty GameObject slots for scene assignment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class accessoire : MonoBehaviour {

	public GameObject[] goAccessoire = new GameObject[20];
}
