/*
 * Marks a knocked-out human as dead and destroys its object one second later.
 */
using UnityEngine;

public class Human : MonoBehaviour {
    public bool dead;

    public void DestroyCallback() {
        dead = true;
        Destroy(gameObject, 1f);
    }
}
