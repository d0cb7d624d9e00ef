/*
 * Eases the object vertically toward targetY every frame. After a delay, it throws its chestnut
 * once with a random upward and rightward push.
 */
using System.Collections;
using UnityEngine;

public class Squirrel : MonoBehaviour {
	[SerializeField]
	private Chestnut chestnut;
	public float targetY;
	[SerializeField]
	private float throwDelay = 5f;
	public float speed = 5f;

	void Start() {
		StartCoroutine(Throw());
	}

	void Update() {
		Vector3 newPos = transform.position;
		newPos.y = targetY;
		// Moves a Time.deltaTime * speed fraction of the remaining gap each frame, so the motion
		// slows as it nears targetY.
		transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * speed);
	}

	private IEnumerator Throw() {
		yield return new WaitForSeconds(throwDelay);

		if(chestnut) {
			// Reparents the chestnut to this squirrel's parent so it stops following the
			// squirrel's movement.
			chestnut.transform.SetParent(transform.parent);
			// Integer ranges exclude the upper bound, so the up part is 4.0–5.9 and the right part
			// is 1.0–1.4.
			chestnut.Throw(Vector3.up * Random.Range(40, 60) /10f + Vector3.right * Random.Range(10, 15)/10f);
		}
	}
}
