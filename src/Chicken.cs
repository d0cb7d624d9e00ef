/*
 * Drives the player: each physics step holds the horizontal velocity at speed, leaves the vertical
 * velocity to the body, and drains stamina at staminaLossFactor per second.
 */
using UnityEngine;

public class Chicken : MonoBehaviour {
    public float speed = 5f;
    public bool destroyerMode;
    public GameObject trailGameObject;
    public float staminaLossFactor = 1f;
    public float stamina = 100f;

    private Rigidbody2D body;

    void Start() {
        body = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate() {
        body.velocity = new Vector2(speed, body.velocity.y);
        stamina -= staminaLossFactor * Time.fixedDeltaTime;
    }

    public void AddStamina(float amount) {
        stamina += amount;
    }

    public Vector2 GetVelocity() {
        return body.velocity;
    }
}
