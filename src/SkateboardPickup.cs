/*
 * Pickup that gives the collector a SlidePowerUp for duration seconds, stretched by 1.5 with the
 * viagra upgrade, then plays the power-up sound, shows its popup and disables itself. Its scale
 * tracks whether any power-up is active, and pooled reuse restarts its particles.
 */
using UnityEngine;

public class SkateboardPickup : PowerUpPickupBase, IPooled {
  [SerializeField]
  private Transform particles;

  private GameplayStats gameplayStats;

  private Vector3 baseScale;

  public override void OnCollect(GameObject collector) {
    // Refuses collection while a power-up runs or while the pickup is under 75% of its base scale
    // magnitude, that is, still growing back.
    if (gameplayStats.IsPowerupActive() || transform.localScale.magnitude < baseScale.magnitude * 0.75f) {
      return;
    }
    var p = collector.GetComponent<SlidePowerUp>();
    // An existing slide is restarted with the new lifetime instead of stacking a second component;
    // only a newly added one is reported as activated.
    if (p != null) {
      p.ResetTime();
      p.lifeTime = duration;
    } else {
      p = collector.AddComponent<SlidePowerUp>();
      p.lifeTime = duration;
      gameplayStats.PowerupActivated("Skateboard");
    }
    // Applied after either branch, so a duration of 8 becomes a lifetime of 12.
    if (gameplayStats && gameplayStats.IsUpgradeActivated("viagra")) p.lifeTime *= 1.5f;

    AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
    HitSounds hitSounds = sfx.GetComponent<HitSounds>();
    sfx.PlayOneShot(hitSounds.powerup);
    ShowPopup();
    gameObject.SetActive(false);
  }

  void Start() {
    gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
    baseScale = transform.localScale;
  }

  void Update() {
    if (gameplayStats.IsPowerupActive()) {
      // Lerping with deltaTime times 20 covers about a third of the remaining distance per frame
      // at 60 fps, faster than the redneck pickup's factor of 10.
      transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 20.0f);
    } else {
      transform.localScale = Vector3.Lerp(transform.localScale, baseScale, Time.deltaTime * 20.0f);
    }
  }

  public void OnSpawn(ObjectPool pool) {
    if (particles) {
      foreach (Transform child in particles) {
        var p = child.GetComponent<ParticleSystem>();
        if (p) {
          p.Simulate(0, true, true);
          p.Play();
        }
      }
    }
  }
}
