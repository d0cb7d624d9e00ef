/*
 * Abstract pickup base whose trigger calls OnCollect when an object tagged Player enters; it
 * carries a duration setting in seconds, 15 by default, and a popup helper that shows this
 * object's own sprite.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public abstract class PowerUpPickupBase : MonoBehaviour {

    [Header("PowerUp duration in seconds")]
    public float duration = 15f;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player") {
            OnCollect(collision.gameObject);
        }
    }

    public abstract void OnCollect(GameObject collector);

    protected void ShowPopup() {
        PopupController popupController = GameObject.Find("UICanvas").GetComponent<PopupController>();
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;
        popupController.ShowPowerupPopup(sprite);
    }

}
