/*
 * A temporary helper spawned behind the player that keeps pace slightly faster than the player and
 * clears whatever it touches: walls, humans and traps. It registers itself as the active "Mover"
 * powerup on start and unregisters once it leaves the screen, then destroys itself.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    [SerializeField] private float speed = 2f;

    [SerializeField] private int wallLayer = 9;
    [SerializeField] private int enemyLayer = 11;
    [SerializeField] private int trapLayer = 12;

    private Chicken chickenScript;
    private Transform playerTransform;
    private Rigidbody2D body;
    private GameplayStats gameplayStats;

    private AudioSource audioSource;
    private HitSounds hitSounds;

    CollisionEvents collisionEvents;

    void Start() {
        audioSource = GameObject.Find("SFX").GetComponent<AudioSource>();
        hitSounds = GameObject.Find("SFX").GetComponent<HitSounds>();

        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        chickenScript = playerTransform.gameObject.GetComponent<Chicken>();
        body = GetComponent<Rigidbody2D>();

        // spawn mover behind player
        Vector3 pos = transform.position;
        // Only x changes, to 3.5 units behind the player; y and z keep the spawn values.
        pos.x = playerTransform.position.x - 3.5f;
        transform.position = pos;

        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        gameplayStats.PowerupActivated("Mover");

        collisionEvents = GetComponent<CollisionEvents>();
    }

    void FixedUpdate() {
        // Only speeds the body up: with the chicken at x velocity 6 and speed 2 the target is 8,
        // and a body already at 8 or more is left alone. The whole vector is copied, so y follows
        // the chicken too.
        if (chickenScript.GetVelocity().x + speed > body.velocity.x) {
            body.velocity = chickenScript.GetVelocity() + Vector2.right * speed;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision) {
        GameObject go = collision.gameObject;

        if (collision.gameObject.layer == wallLayer) {
            // When the parent is also on the wall layer the parent is removed instead of the hit
            // child; WallScript's callback is used when present, otherwise the object is only
            // deactivated.
            if(collision.gameObject.transform.parent.gameObject.layer == wallLayer) {
                var wall = collision.gameObject.transform.parent.gameObject.GetComponent<WallScript>();
                if (wall != null) {
                    wall.DestroyCallback();
                } else {
                    collision.gameObject.transform.parent.gameObject.SetActive(false);
                }
            } else {
                var wall = go.GetComponent<WallScript>();
                if (wall != null) {
                    wall.DestroyCallback();
                } else {
                    go.SetActive(false);
                }
            }

            if (collisionEvents) {
                var pos = transform.position;
                // Effects appear 1 unit ahead of and 0.15 above the mover.
                pos += Vector3.right * 1 + Vector3.up * 0.15f;
                collisionEvents.WallDestroy(pos);
            }

            audioSource.PlayOneShot(hitSounds.hitSound, 1f);
        }

        if (collision.gameObject.layer == enemyLayer) {
            var human = go.GetComponent<Human>();
            if (human != null) {
                human.DestroyCallback();
            } else {
                collision.gameObject.SetActive(false);
            }

            if (collisionEvents) {
                var pos = transform.position;
                pos += Vector3.right * 1 + Vector3.up * 0.15f;
                collisionEvents.LightCollision(pos);
            }

            audioSource.PlayOneShot(hitSounds.hitSound, 1f);
        }

        if (collision.gameObject.layer == trapLayer) {
            collision.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stats are released at once, but the object lingers 0.5 s before destruction.
    /// </summary>
    void OnBecameInvisible() {
        gameplayStats.PowerupDeactivated("Mover");
        Destroy(gameObject, 0.5f);
    }
}
