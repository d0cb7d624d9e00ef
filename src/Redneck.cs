/*
 * A temporary helper placed behind the player that keeps pace slightly faster than the player and
 * clears walls, humans and traps it touches. A child Sensor also reports objects ahead, letting it
 * kill living humans before contact. It registers as the "Redneck" powerup in GameplayStats on
 * start and unregisters once off screen.
 */
using UnityEngine;

public class Redneck : MonoBehaviour {
    [SerializeField] private float speed = 2f;

    [SerializeField] private int wallLayer = 9;
    [SerializeField] private int enemyLayer = 11;
    [SerializeField] private int trapLayer = 12;

    private Chicken chickenScript;
    private Transform playerTransform;
    private Rigidbody2D body;
    private GameplayStats gameplayStats;

    private Sensor sensor;
    CollisionEvents collisionEvents;

    // Use this for initialization
    void Start() 
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        chickenScript = playerTransform.gameObject.GetComponent<Chicken>();
        body = GetComponent<Rigidbody2D>();

        Vector3 pos = transform.position;
        // Only x moves, to 2 units behind the player; y and z keep the spawn values.
        pos.x = playerTransform.position.x - 2f;
        transform.position = pos;

        sensor = GetComponentInChildren<Sensor>();
        // Requires a Sensor among the children; its enter events are routed to OnSensorEnter.
        sensor.OnSensorEnter += OnSensorEnter;
        collisionEvents = GetComponent<CollisionEvents>();

        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        gameplayStats.PowerupActivated("Redneck");
    }

    private void FixedUpdate() {
        // Raises velocity only when the chicken's x velocity plus speed exceeds the current x
        // velocity, e.g. 5 + 2 = 7 against 6 sets x to 7, with y taken from the chicken.
        if (chickenScript.GetVelocity().x + speed > body.velocity.x) {
            body.velocity = chickenScript.GetVelocity() + Vector2.right * speed;
        }
    }

    void Update () {		
	}

    public void OnTriggerEnter2D(Collider2D collision) {
        GameObject go = collision.gameObject;

        if (collision.gameObject.layer == wallLayer) {

            // If the parent is also on the wall layer the parent is removed rather than the hit
            // child; either way WallScript's callback is preferred over deactivation. Unlike
            // Mover, no hit sound plays.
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
                pos += Vector3.right * 1 + Vector3.up * 0.15f;
                collisionEvents.WallDestroy(pos);
            }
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
        }

        if (collision.gameObject.layer == trapLayer) {
            collision.gameObject.SetActive(false);
        }
    }

    public void OnSensorEnter(GameObject obj) {
        if (obj.layer == enemyLayer) {
            // Skips objects named Sensor and humans already marked dead.
            if (obj.name != "Sensor") {
                var human = obj.GetComponent<Human>();
                if (human && !human.dead) {
                    human.DestroyCallback();

                    if (collisionEvents) {
                        // Effects appear 0.5 right of and 0.75 above the human, not the redneck.
                        var pos = human.transform.position;
                        pos += Vector3.right * 0.5f + Vector3.up * 0.75f;
                        collisionEvents.LightCollision(pos);
                    }
                }
            }
        }
    }

    void OnBecameInvisible() {
        // Stats are released immediately; the object is destroyed 0.5 s later.
        gameplayStats.PowerupDeactivated("Redneck");
        Destroy(gameObject, 0.5f);
    }
}
