/*
 * Pooled pickup that gives the player a helmet: it attaches a helmet model under the player's
 * HeadSocket and adds a HelmetCollision component pointing at it. OnSpawn restarts the pickup's
 * particle effects each time the pool reuses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelmetPowerUp : PickupBase, IPooled {
    [SerializeField] private List<GameObject> helmetPrefabs;
    [SerializeField] private Transform particles;

    public override void OnCollect(GameObject collector) {
        GameObject player = collector;

        // A player already wearing a helmet keeps it; the pickup stays active and no sound plays.
        if (player.GetComponent<HelmetCollision>() != null)
            return;
        
        AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
        HitSounds probka = sfx.GetComponent<HitSounds>();
        sfx.PlayOneShot(probka.powerup);

        // The stored Chicken value, 0 when unset, indexes helmetPrefabs, so the list needs an
        // entry for every value it can hold.
        var chicken = 0;
        if (SIS.DBManager.GetPlayerData("Chicken") != null)
            chicken = SIS.DBManager.GetPlayerData("Chicken").AsInt;

        Transform headObject = player.transform.Find("HeadSocket");

        GameObject newHelmet = Instantiate<GameObject>(helmetPrefabs[chicken]);
        newHelmet.transform.SetParent(headObject.transform, false);

        // Dodanie do gracza skryptu odbijającego
        HelmetCollision helmetCollision = player.AddComponent<HelmetCollision>();
        helmetCollision.helmetObject = newHelmet;

        gameObject.SetActive(false);

        ShowPopup();
    }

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
