/*
 * Seed pickup that gives the collector stamina, reports the seed to GameplayStats and plays a
 * random clip, then disables itself.
 */
using UnityEngine;

public class SeedScript : PickupBase {
  [SerializeField]
  private AudioClip[] sounds;

  private AudioSource audioSource;

  [SerializeField]
  private float stamina = 10;

  /// <summary>
  /// Static, so all seeds share it: across them the collect sound plays at most once every 0.3
  /// seconds.
  /// </summary>
  private static float lastCoinTime = 0.0f;

  void Start () {
      audioSource = GameObject.Find("SFX").GetComponent<AudioSource>();
  }

  public override void OnCollect(GameObject collector) {
    var player = collector.GetComponent<Chicken>();
      player.AddStamina(stamina);
      GameObject.Find("GameplayStats").GetComponent<GameplayStats>().SeedCollected();
      if (Time.time - lastCoinTime > 0.3f) {
        // Random.Range with ints excludes the upper bound, so any index of sounds can be picked.
        audioSource.PlayOneShot(sounds[Random.Range(0, sounds.Length)], 1.0f);
        lastCoinTime = Time.time;
      }
      gameObject.SetActive(false);
  }
}
