/*
 * Pooled pickup that, when collected, counts a mower use and spawns a Mover. Like the meteor
 * pickup it shrinks away while any powerup is active and can be collected only when none is active
 * and it has regrown past 75 % of its base scale's magnitude.
 */
using UnityEngine;

public class MoverPowerUp : PickupBase, IPooled {
    [SerializeField] private GameObject moverPrefab;
    [SerializeField] private Transform particles;

    private GameplayStats gameplayStats;
    private Vector3 baseScale;

    public override void OnCollect(GameObject collector) {
        if (gameplayStats.IsPowerupActive() || transform.localScale.magnitude < baseScale.magnitude * 0.75f)
            return;

        // Counted only after the activity and scale checks pass.
        GameObject.Find("GameplayStats").GetComponent<GameplayStats>().mowersUsed++;

        Instantiate<GameObject>(moverPrefab);
        gameObject.SetActive(false);

        AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
        HitSounds probka = sfx.GetComponent<HitSounds>();
        sfx.PlayOneShot(probka.powerup);

        ShowPopup();
    }

    /// <summary>
    /// OnCollect reads gameplayStats and baseScale, so it depends on Start having run first.
    /// </summary>
    void Start() {
        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        baseScale = transform.localScale;
    }

    void Update() {
        if (gameplayStats.IsPowerupActive()) {
            // Factor deltaTime * 10 makes this pickup shrink and regrow at half the rate of
            // MeteorPowerup's 20.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10);
        } else {
            transform.localScale = Vector3.Lerp(transform.localScale, baseScale, Time.deltaTime * 10);
        }
    }

    public void OnSpawn(ObjectPool pool) {
        if (particles) {
            foreach (Transform child in particles) {
                ParticleSystem part = child.GetComponent<ParticleSystem>();
                if (part) {
                    part.Simulate(0f, true, true);
                    part.Play();
                }
            }
        }
    }
}
