/*
 * Timed powerup that puts the chicken in destroyer mode, raises its speed by 2 and shows a cleared
 * trail; OnRemove undoes each change and removes any SlideCollisionResolver on the chicken.
 */
using UnityEngine;

public class SpeedPowerup : PowerupScript {
    public override void OnAdd() {
        chicken.destroyerMode = true;
        chicken.speed += 2f;
        chicken.trailGameObject.GetComponent<TrailRenderer>().Clear();
        chicken.trailGameObject.GetComponent<TrailRenderer>().enabled = true;
        // Adds the resolver only when the chicken lacks one, so there are never two.
        if (chicken.GetComponent<SlideCollisionResolver>() != null)
            return;
        chicken.gameObject.AddComponent<SlideCollisionResolver>();
    }

    public override void OnRemove() {
        chicken.destroyerMode = false;
        chicken.speed -= 2f;
        chicken.trailGameObject.GetComponent<TrailRenderer>().enabled = false;
        var slider = chicken.GetComponent<SlideCollisionResolver>();
        if (slider != null)
            Destroy(slider);
        GameObject.Find("GameplayStats").GetComponent<GameplayStats>().PowerupDeactivated(gameObject.name);
    }
}
