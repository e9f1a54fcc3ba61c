using UnityEngine;

public class destroyMe : MonoBehaviour {

	private float timer;
	public float deathtimer = 10f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Uses scaled time, so a timeScale of 0 holds off destruction.
		timer += Time.deltaTime;

		if(timer >= deathtimer)
		{
			Destroy(this.gameObject);
		}
	}
}
