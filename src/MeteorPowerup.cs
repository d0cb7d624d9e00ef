/*
 * Pooled pickup that launches a meteor effect attached to the main camera. While any powerup is
 * active it shrinks toward zero scale and refuses collection, growing back to its starting scale
 * afterwards.
 */
using UnityEngine;

public class MeteorPowerup : PickupBase, IPooled {
    [SerializeField] private GameObject meteorsPrefab;
    private GameplayStats gameplayStats;
    [SerializeField] private Transform particles;

    private Vector3 baseScale;

    void Start() {
        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        baseScale = transform.localScale;
    }

    void Update() {
        if (gameplayStats.IsPowerupActive()) {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 20);
        } else {
            transform.localScale = Vector3.Lerp(transform.localScale, baseScale, Time.deltaTime * 20);
        }
    }

    public override void OnCollect(GameObject collector) {
        // The scale check also blocks collection while it is still regrowing, until it passes 75 %
        // of the starting scale's magnitude.
        if (gameplayStats.IsPowerupActive() || transform.localScale.magnitude < baseScale.magnitude * 0.75f)
            return;

        GameObject parent = Camera.main.gameObject;

        GameObject meteor = Instantiate(meteorsPrefab);
        // Copying the prefab name drops the "(Clone)" suffix Instantiate adds.
        meteor.name = meteorsPrefab.name;
        // worldPositionStays false keeps the prefab's local placement relative to the camera.
        meteor.transform.SetParent(parent.transform, false);

        gameObject.SetActive(false);

        AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
        HitSounds probka = sfx.GetComponent<HitSounds>();
        sfx.PlayOneShot(probka.powerup);

        ShowPopup();
    }


    /// <summary>
    /// Rewinds each child particle system to time zero, then plays it, so a reused pickup starts
    /// its effects fresh.
    /// </summary>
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
