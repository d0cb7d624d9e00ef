/*
 * Base for pickups: a 2D trigger entered by an object tagged Player calls OnCollect with that
 * object. Subclasses can show the powerup popup with their own SpriteRenderer sprite or with a
 * given one.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PickupBase : MonoBehaviour {

    public virtual void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player") {
            OnCollect(collision.gameObject);
        }
    }

    public virtual void OnCollect(GameObject collector) { }
    public virtual void Hide() { }

    protected void ShowPopup() {
        PopupController popupController = GameObject.Find("UICanvas").GetComponent<PopupController>();
        // Needs a SpriteRenderer on this object.
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;
        popupController.ShowPowerupPopup(sprite);
    }

    protected void ShowPopup(Sprite sprite) {
        PopupController popupController = GameObject.Find("UICanvas").GetComponent<PopupController>();
        popupController.ShowPowerupPopup(sprite);
    }
}
