/*
 * Keeps per-run counters and the names of active power-ups; purchases and saved player data come
 * from the shop database.
 */
using System.Collections.Generic;
using UnityEngine;
using SIS;
using SIS.SimpleJSON;

public class GameplayStats : MonoBehaviour {
    public int seedsCollected;
    public int mowersUsed;
    public float distanceOnSkateboard;

    private List<string> activePowerups = new List<string>();

    void Start() {
        JSONNode cooldown = DBManager.GetPlayerData("chest_cooldown");
        // Each Start lowers the chest cooldown by one, down to 0; a missing key stays unset.
        if (cooldown != null && cooldown.AsInt > 0) {
            DBManager.SetPlayerData("chest_cooldown", new JSONData(cooldown.AsInt - 1));
        }
    }

    public void PowerupActivated(string powerupName) {
        activePowerups.Add(powerupName);
    }

    /// <summary>
    /// Remove takes out a single matching entry, so a power-up activated twice stays active until
    /// it is deactivated twice.
    /// </summary>
    public void PowerupDeactivated(string powerupName) {
        activePowerups.Remove(powerupName);
    }

    public bool IsPowerupActive() {
        return activePowerups.Count > 0;
    }

    public void SeedCollected() {
        seedsCollected++;
    }

    public bool IsUpgradeActivated(string id) {
        return DBManager.GetPurchase(id) > 0;
    }
}
