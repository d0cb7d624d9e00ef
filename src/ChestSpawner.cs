/*
 * A pooled marker that, when spawned, may place a chest pickup at its own position, then
 * deactivates itself either way. A stored chest_cooldown above zero blocks spawning, and each
 * spawn writes a new cooldown.
 */
using UnityEngine;
using SIS;
using SIS.SimpleJSON;

public class ChestSpawner : MonoBehaviour, IPooled {
    [SerializeField] private GameObject chestPickupPrefab;

    [SerializeField] private float baseProbability = 0.005f;
    [SerializeField] private float distanceProbabilityFactor = 0.001f;
    [SerializeField] private int cooldownMin = 1;
    [SerializeField] private int cooldownMax = 5;

    /// <summary>
    /// Chance grows linearly with x: at x = 100 it is 0.005 + 0.001 * 200 = 0.205.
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
            GameObject chestPickup = Instantiate(chestPickupPrefab);
            chestPickup.transform.position = transform.position;

            // Random.Range with ints excludes the maximum, so with 1 and 5 the stored cooldown is
            // 2 to 5.
            int cd = UnityEngine.Random.Range(cooldownMin, cooldownMax) + 1;
            SIS.DBManager.SetPlayerData("chest_cooldown", new SIS.SimpleJSON.JSONData(cd));
        }
        gameObject.SetActive(false);
    }
}
