/*
 * Pickup that, when collected, puts a squirrels prefab under the main camera, hides itself, plays
 * the power-up sound and shows its popup. Like the other pickups it shrinks while a power-up is
 * active and can only be taken near full size.
 */
using UnityEngine;

public class SquirrelPowerup : PickupBase, IPooled {
  [SerializeField]
  private GameObject squirrelsPrefab;

  private GameplayStats gameplayStats;

  [SerializeField]
  private Transform particles;

  private Vector3 baseScale;
  void Start () {
    gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
    baseScale = transform.localScale;
  }

  void Update() {
    if (gameplayStats.IsPowerupActive()) {
      // Shrinks toward zero while any power-up runs and regrows afterwards; collection needs at
      // least 75% of the base scale magnitude.
      transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 20.0f);
    } else {
      transform.localScale = Vector3.Lerp(transform.localScale, baseScale, Time.deltaTime * 20.0f);
    }
  }

  public override void OnCollect(GameObject collector) {
    if (gameplayStats.IsPowerupActive() || transform.localScale.magnitude < baseScale.magnitude * 0.75f) {
      return;
    }
    var go = Camera.main.gameObject;
    var squirrels = GameObject.Instantiate(squirrelsPrefab);
    // Copying the prefab name drops the clone suffix Unity appends.
    squirrels.name = squirrelsPrefab.name;
    // Passing false keeps the prefab's local transform, so the squirrels take their place relative
    // to the camera.
    squirrels.transform.SetParent(go.transform, false);
    gameObject.SetActive(false);
    AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
    HitSounds hitSounds = sfx.GetComponent<HitSounds>();
    sfx.PlayOneShot(hitSounds.powerup);
    ShowPopup();
  }

  public void OnSpawn(ObjectPool pool) {
    if (particles) {
      foreach (Transform child in particles) {
        var p = child.GetComponent<ParticleSystem>();
        if (p) {
          // Restarts each child system from time zero so a reused pickup shows fresh particles.
          p.Simulate(0, true, true);
          p.Play();
        }
      }
    }
  }
}
