/*
 * Switches the attached Rigidbody2D to a simulated dynamic body and launches it at the given
 * velocity.
 */
using UnityEngine;

public class Chestnut : MonoBehaviour {
    public void Throw(Vector2 velocity) {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Dynamic;
        body.simulated = true;
        body.velocity = velocity;
    }
}
