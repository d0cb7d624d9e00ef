/*
 * Collecting this chest grants one unit of the configured virtual product, shows the serialized
 * icon in the powerup popup, plays the powerup sound and destroys the chest.
 */
using UnityEngine;
using SIS;
public class ChestPickup : PickupBase {
    [SerializeField] private Sprite icon;
    [SerializeField] private string product_id;

    public override void OnCollect(GameObject collector) {

        DBManager.IncreaseVirtualPurchase(product_id, 1);

        ShowPopup(icon);

        AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
        HitSounds probka = sfx.GetComponent<HitSounds>();
        sfx.PlayOneShot(probka.powerup);

        Destroy(gameObject);
    }

}
