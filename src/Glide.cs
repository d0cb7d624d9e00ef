/*
 * Lowers gravity while the body falls: each physics step uses glideGravityScale when the vertical
 * velocity is negative, and otherwise the scale read in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Glide : MonoBehaviour {
    [SerializeField] private float glideGravityScale = 0.2f;

    private Rigidbody2D body;
    private float normalGravityScale;

    void Awake() {
        body = GetComponent<Rigidbody2D>();
        normalGravityScale = body.gravityScale;
    }

    void FixedUpdate() {
        body.gravityScale = body.velocity.y < 0 ? glideGravityScale : normalGravityScale;
    }

    public void ResetGravity() {
        body.gravityScale = normalGravityScale;
    }
}
