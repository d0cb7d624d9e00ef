/*
 * While the chicken on the same object is in destroyer mode, each collision knocks out the wall or
 * human it hits.
 */
using UnityEngine;

public class SlideCollisionResolver : MonoBehaviour {
    private Chicken chicken;

    void Awake() {
        chicken = GetComponent<Chicken>();
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (chicken.destroyerMode) {
            HelmetCollision.KnockOut(collision.gameObject);
        }
    }
}
