/*
 * Marks the "Meteors" powerup active on start. After 3.5 seconds it marks the powerup inactive,
 * sends each squirrel upward in a staggered order, and destroys itself 3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquirrelsController : MonoBehaviour {
	[SerializeField]
	private List<Squirrel> squirrels;
	private GameplayStats gameplayStats;
	private float time;
	private bool hiding, destroyed;

	// Start is called before the first frame update
	void Start() {
		gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
		gameplayStats.PowerupActivated("Meteors");
	}

	// Update is called once per frame
	void Update() {
		time += Time.deltaTime;
		// The hiding flag makes the deactivation and Hide run only once, even though time keeps
		// growing.
		if(time > 3.5f && !hiding) {
			gameplayStats.PowerupDeactivated("Meteors");
			Hide();
		}
	}

	private void Hide() {
		hiding = true;
		StartCoroutine(HideSquirrels());
		Destroy(gameObject, 3f);
	}

	private IEnumerator HideSquirrels() {
		foreach(Squirrel squirrel in squirrels) {
			squirrel.targetY = 5;
			squirrel.speed = 2f;
			// Each squirrel waits a random 0.10–0.19 seconds before the next one starts rising.
			yield return new WaitForSeconds(Random.Range(10, 20) / 100f);
		}
	}
}
