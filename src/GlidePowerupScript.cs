/*
 * Timed powerup that turns on the player's Glide component while active; on expiry it restores
 * gravity, turns Glide off and reports the deactivation to GameplayStats by this object's name.
 */
using UnityEngine;

public class GlidePowerupScript : PowerupScript {
    [SerializeField] private Animator animator;
    private GameObject player;


    public override void OnAdd() {
        player = chicken.gameObject;
        player.GetComponent<Glide>().enabled = true;
    }

    public override void OnRemove() {
        player.GetComponent<Glide>().ResetGravity();
        player.GetComponent<Glide>().enabled = false;
        GameplayStats myGameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        myGameplayStats.PowerupDeactivated(gameObject.name);
    }

    void Update() {
        base.Update();
    }
}
