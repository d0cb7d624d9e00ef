/*
 * On the Player's first trigger entry it fires onTunnelEnter. It then clears all subscribers, so
 * the event fires only once.
 */
using UnityEngine;

public class Tunnel : MonoBehaviour {
	public delegate void OnTunnelEnterDelegate();
	public event OnTunnelEnterDelegate onTunnelEnter;

	private void OnTriggerEnter2D(Collider2D collision) {
		if(collision.gameObject.tag == "Player" && onTunnelEnter != null) {
			onTunnelEnter();
			onTunnelEnter = null;
		}
	}

	private void OnTriggerExit2D(Collider2D collision) {
		if(collision.gameObject.tag == "Player") {
			// Each exit by the Player schedules this tunnel's destruction 10 seconds later.
			Destroy(gameObject, 10f);
		}
	}
}
