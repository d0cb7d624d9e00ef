/*
 * Pickup that spawns the redneck prefab when collected, then hides itself, plays the shared
 * power-up sound and shows its popup. Update shrinks it toward zero while any power-up is active
 * and grows it back afterwards, and OnSpawn restarts its particles when the pool reuses it.
 */
using UnityEngine;

public class RedneckPowerUp : PickupBase, IPooled {
  [SerializeField]
  private GameObject redneckPrefab;

  [SerializeField]
  private Transform particles;

  private GameplayStats gameplayStats;

  private Vector3 baseScale;

  public override void OnCollect(GameObject collector) {
    // Below 75% of the base scale magnitude the pickup is still regrowing after a power-up, so it
    // can't be collected mid-animation.
    if (gameplayStats.IsPowerupActive() || transform.localScale.magnitude < baseScale.magnitude * 0.75f) {
      return;
    }
    Instantiate(redneckPrefab);
    gameObject.SetActive(false);
    AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
    HitSounds hitSounds = sfx.GetComponent<HitSounds>();
    sfx.PlayOneShot(hitSounds.powerup);
    ShowPopup();
  }

  void Start() {
    gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
    baseScale = transform.localScale;
  }

  void Update() {
    if (gameplayStats.IsPowerupActive()) {
      transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10.0f);
    } else {
      transform.localScale = Vector3.Lerp(transform.localScale, baseScale, Time.deltaTime * 10.0f);
    }
  }

  public void OnSpawn(ObjectPool pool) {
    if (particles) {
      foreach (Transform child in particles) {
        var p = child.GetComponent<ParticleSystem>();
        if (p) {
          // Rewinds each child system to time zero with children included, so a reused pickup
          // starts its effect fresh.
          p.Simulate(0, true, true);
          p.Play();
        }
      }
    }
  }
}
