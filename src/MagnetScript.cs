/*
 * Timed powerup that, every frame, pulls each object on the Pickup layer within radius toward this
 * object, and feeds the remaining time to the animator.
 */
using UnityEngine;

public class MagnetScript : PowerupScript {
    [SerializeField] private Animator animator;
    [SerializeField] private float radius = 1f;
    void Update() 
    {
        Vector2 center = new Vector2(transform.position.x, transform.position.y);
        Collider2D[] colliders = Physics2D.OverlapCircleAll(center, radius, LayerMask.GetMask("Pickup"));

        for (int i = 0; i < colliders.Length; i++) {
            MovePickup(colliders[i].gameObject);
        }

        base.Update();
        animator.SetFloat("timeLeft", TimeLeft());
    }

    void MovePickup(GameObject pickup) {

        // interpolowanie ruchu do konca
        float interpoland = 1f;
        float timeLeft = TimeLeft();
        // During the last second the pull scales with the time left, e.g. 0.4 s left gives 40 %
        // speed, easing pickups to a stop at expiry.
        if (timeLeft < 1) {
            interpoland = timeLeft;
        }

        Vector2 a = pickup.transform.position;
        Vector2 c = transform.position;

        Vector2 d = c - a;
        float dist = d.magnitude;

        // Closer pickups move faster: at distance 0.5 with fixedDeltaTime 0.02, (0.5 + 1.0) * 0.02
        // * 5 = 0.15 units per frame.
        float speed = (0.5f + (1.5f - dist)) * Time.fixedDeltaTime * 5 * interpoland;

        Vector2 newPosition = Vector2.MoveTowards(a, c, speed);
        pickup.transform.position = newPosition;
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public override void OnAdd() {
    }

    public override void OnRemove() {
        GameplayStats myGameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        myGameplayStats.PowerupDeactivated(gameObject.name);
    }
}
