/*
 * Stamina power-up that sets the chicken's stamina loss factor to zero while active and puts the
 * saved value back on removal.
 */
using UnityEngine;

public class StaminaPowerUp : PowerupScript {
  private float staminaLoss;

  public override void OnAdd() {
    staminaLoss = chicken.staminaLossFactor;
    // Subtracting the stored value leaves zero; adding it back in OnRemove restores the original.
    chicken.staminaLossFactor -= staminaLoss;
  }

  public override void OnRemove() {
    chicken.staminaLossFactor += staminaLoss;
    var gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
    gameplayStats.PowerupDeactivated(gameObject.name);
  }
}
