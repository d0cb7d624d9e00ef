/*
 * Pooled marker like ChestSpawner but choosing one of three chest tiers at random; it reads and
 * writes the same chest_cooldown player data, so a chest from either spawner blocks both.
 */
using UnityEngine;
using SIS;
using SIS.SimpleJSON;

public class RandomChestSpawner : MonoBehaviour, IPooled {
    [SerializeField] private GameObject bronzeChestPickupPrefab;
    [SerializeField] private GameObject silverChestPickupPrefab;
    [SerializeField] private GameObject goldenChestPickupPrefab;

    [SerializeField] private float baseProbability = 0.005f;
    [SerializeField] private float distanceProbabilityFactor = 0.001f;
    [SerializeField] private int cooldownMin = 1;
    [SerializeField] private int cooldownMax = 5;

    /// <summary>
    /// At x = 50: 0.005 + 0.001 * 100 = 0.105 chance.
    /// </summary>
    private float CountProbability() {
        return baseProbability + distanceProbabilityFactor * (transform.position.x * 2);
    }

    private bool CanSpawn() {
        float probability = CountProbability();
        float heads = UnityEngine.Random.value;

        JSONNode cooldown = DBManager.GetPlayerData("chest_cooldown");
        if (cooldown != null && cooldown.AsInt > 0) {
            return false;
        }

        return heads < probability;
    }

    public void OnSpawn(ObjectPool pool) {
        Debug.Log("On CHest Spawner Spawn");
        if (CanSpawn()) {
            float tier = UnityEngine.Random.value;
            GameObject choosenChest = bronzeChestPickupPrefab;
            // A roll above 0.8 gives gold (20 %), above 0.5 silver (30 %), otherwise bronze (50
            // %).
            if (tier > 0.8f) {
                choosenChest = goldenChestPickupPrefab;
            } else if (tier > 0.5f) {
                choosenChest = silverChestPickupPrefab;
            }

            GameObject chestPickup = Instantiate(choosenChest);
            chestPickup.transform.position = transform.position;

            // Stored cooldown ranges from 2 to 5 with the defaults, since the integer maximum is
            // excluded.
            int cd = UnityEngine.Random.Range(cooldownMin, cooldownMax) + 1;
            SIS.DBManager.SetPlayerData("chest_cooldown", new SIS.SimpleJSON.JSONData(cd));
        }
        // The marker deactivates whether or not a chest appeared.
        gameObject.SetActive(false);
    }
}
