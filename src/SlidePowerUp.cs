/*
 * Skateboard effect on the chicken: turns on destroyer mode, a speed boost and the trail, and adds
 * a SlideCollisionResolver if the chicken lacks one. Each update adds forward distance to
 * GameplayStats and fades the boost and trail as time runs out; OnRemove undoes all of it and
 * reports the deactivation.
 */
using UnityEngine;

public class SlidePowerUp : PowerUpBase {
  private GameplayStats gameplayStats;
  private float lastX;
  private TrailRenderer trailRenderer;
  private float speedBoost;
  private float boostPower = 2.0f;
  private float trailTime = 0.3f;
  public override void OnAdd() {
      speedBoost = boostPower;
      lastX = transform.position.x;
      gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
      trailRenderer = chicken.trailGameObject.GetComponent<TrailRenderer>();
      this.chicken.destroyerMode = true;
      this.chicken.speed += this.speedBoost;

      trailRenderer.Clear();
      trailRenderer.enabled = true;

      if (chicken.GetComponent<SlideCollisionResolver>() != null)
        return;

      chicken.gameObject.AddComponent<SlideCollisionResolver>();
  }

  public override void OnRemove() {
      this.chicken.destroyerMode = false;
      this.chicken.speed -= this.speedBoost;
      chicken.trailGameObject
        .GetComponent<TrailRenderer>()
          .enabled = false;

      var resolver = chicken.GetComponent<SlideCollisionResolver>();
      if (resolver != null) {
        Destroy(resolver);
      }
      var gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
      gameplayStats.PowerupDeactivated("Skateboard");
  }

  public override void UpdatePowerUp() {
      // Only forward movement counts; backward steps add zero.
      gameplayStats.distanceOnSkateboard += Mathf.Max(0, transform.position.x - lastX);
      lastX = transform.position.x;

      // The previous boost is taken off before the new one is added, so speed never collects stale
      // boosts.
      this.chicken.speed -= this.speedBoost;
      // Stays 1 until TimeLeft() drops below 2, then fades linearly: at 1 the boost is 1.0 and the
      // trail time 0.15.
      var remainingPercentage = Mathf.Min(TimeLeft() / 2.0f, 1);
      trailRenderer.time = this.trailTime * remainingPercentage;
      this.speedBoost = remainingPercentage * this.boostPower;
      this.chicken.speed += this.speedBoost;
  }
}
