/*
 * Timed powerup base: Start looks up GameplayStats and the player's Chicken and calls OnAdd, and
 * Update counts elapsed time up to durationInSeconds, then calls OnRemove and destroys the whole
 * GameObject.
 */
using UnityEngine;

public abstract class PowerupScript : MonoBehaviour {

    public float durationInSeconds = 5.0f;
    public float lifeTime = 0;
    protected Chicken chicken;
    private GameplayStats gameplayStats;

    // Use this for initialization
    protected void Start () {
        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        chicken = GameObject.FindGameObjectWithTag("Player").GetComponent<Chicken>();
        OnAdd();

        // Applied after OnAdd; with the viagra upgrade the default 5 s becomes 7.5 s.
        if (gameplayStats && gameplayStats.IsUpgradeActivated("viagra")) {
            durationInSeconds *= 1.5f;
        }
    }

    // Update is called once per frame
    protected void Update () {
        lifeTime += Time.deltaTime;
        if (lifeTime >= durationInSeconds) {
            OnRemove();
            Destroy(gameObject);
        }
    }

    protected float TimeLeft() {
        return Mathf.Max(0, durationInSeconds - lifeTime);
    }

    public abstract void OnAdd();
    public abstract void OnRemove();
}
