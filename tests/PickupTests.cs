/*
 * Checks pickups in a simulated scene. Most tests build the chicken with Scene.Basics and place
 * pickups, fill private fields by name through Engine.Set, and advance time with Engine.Run or
 * Engine.Step. They then assert on the chicken, the static Stats counters, player data saved
 * through DBManager, and Logged, which counts matching log lines. Spawned copies are found by
 * names ending in (Clone). A switched-off object (activeSelf false) is kept apart from a destroyed
 * one, which itself tests false.
 */
using System.Collections.Generic;
using SIS;
using SIS.SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests : SceneTest {
    [Fact]
    public void SeedFeedsTheChickenAndIsCounted() {
        Chicken chicken = Scene.Basics();
        SeedScript seed = Scene.Pickup<SeedScript>("Seed", 3);
        Engine.Run(0.5f);
        // The narrow range pins stamina after one seed and half a second of running while allowing
        // for float rounding.
        Assert.InRange(chicken.stamina, 109.4f, 109.6f);
        Assert.Equal(1, Stats.seedsCollected);
        Assert.Equal(1, Logged("Sound: seed"));
        Assert.False(seed.gameObject.activeSelf);
    }

    [Fact]
    public void SeedSoundsAreThrottledForAllSeeds() {
        Scene.Basics();
        foreach (float x in new[] { 3f, 3.5f, 5f }) Scene.Pickup<SeedScript>("Seed", x);
        Engine.Run(1);
        Assert.Equal(3, Stats.seedsCollected);
        // All three seeds count but only two sounds play, so a recent seed sound suppresses the
        // sound of a different seed.
        Assert.Equal(2, Logged("Sound: seed"));
    }

    [Fact]
    public void ChestGrantsItsProductOnce() {
        Scene.Basics();
        ChestPickup chest = Scene.Pickup<ChestPickup>("Chest", 2);
        Sprite icon = new Sprite { name = "gold" };
        Engine.Set(chest, "icon", icon);
        Engine.Set(chest, "product_id", "chest_gold");
        Engine.Run(0.5f);
        Assert.Equal(1, DBManager.GetPurchase("chest_gold"));
        Assert.Same(icon, GameObject.Find("Popup").GetComponent<Image>().sprite);
        Assert.Equal(1, Logged("Sound: powerup"));
        // Object's bool conversion is false once the object is destroyed, so this shows the chest
        // was destroyed, not merely switched off like the seed.
        Assert.False(chest);
    }

    [Fact]
    public void ChestSpawnersPlaceAChestAndStoreACooldown() {
        ObjectPool pool = Scene.ChestPool();
        GameObject marker = pool.Spawn(new Vector3(10, 0, 0));
        Assert.Equal(10, GameObject.Find("Chest(Clone)").transform.position.x);
        Assert.InRange(DBManager.GetPlayerData("chest_cooldown").AsInt, 2, 5);
        Assert.False(marker.activeSelf);

        // Clears the cooldown just stored. The next test shows that a stored cooldown of 2 stops a
        // chest from appearing, which would break the second half of this test.
        DBManager.ClearAll();
        pool = new GameObject("Pool").AddComponent<ObjectPool>();
        GameObject random = Engine.Prefab("RandomChestSpawner");
        RandomChestSpawner spawner = random.AddComponent<RandomChestSpawner>();
        foreach (string tier in new[] { "bronze", "silver", "golden" }) Engine.Set(spawner, tier + "ChestPickupPrefab", Engine.Prefab(tier));
        Engine.Set(spawner, "baseProbability", 1f);
        Engine.Set(pool, "prefab", random);
        pool.Spawn(Vector3.zero);
        // The lambda returns a GameObject that converts to bool, true when Find locates that
        // tier's clone. Which tier appears may vary, so the test only requires exactly one.
        Assert.Single(new[] { "bronze", "silver", "golden" }, tier => GameObject.Find(tier + "(Clone)"));
        Assert.InRange(DBManager.GetPlayerData("chest_cooldown").AsInt, 2, 5);
    }

    [Fact]
    public void StoredCooldownBlocksChestsUntilNewRunsLowerIt() {
        DBManager.SetPlayerData("chest_cooldown", new JSONData(2));
        ObjectPool pool = Scene.ChestPool();
        GameObject marker = pool.Spawn(new Vector3(10, 0, 0));
        Assert.Null(GameObject.Find("Chest(Clone)"));
        Assert.False(marker.activeSelf);

        new GameObject("GameplayStats").AddComponent<GameplayStats>();
        Engine.Step();
        // One step of a fresh GameplayStats lowers the saved cooldown by one: 2 to 1 here and 1 to
        // 0 below. The blocked spawn above did not lower it.
        Assert.Equal(1, DBManager.GetPlayerData("chest_cooldown").AsInt);
        // Saved player data outlive Engine.Clear, so the next GameplayStats starts from 1.
        Engine.Clear();
        new GameObject("GameplayStats").AddComponent<GameplayStats>();
        Engine.Step();
        Assert.Equal(0, DBManager.GetPlayerData("chest_cooldown").AsInt);
        Scene.ChestPool().Spawn(new Vector3(10, 0, 0));
        Assert.NotNull(GameObject.Find("Chest(Clone)"));
    }

    [Fact]
    public void HelmetOfTheSelectedChickenTakesOneHitAndASecondIsRefused() {
        Chicken chicken = Scene.Basics();
        // A saved Chicken value of 1 picks the second entry of helmetPrefabs, hence Helmet1.
        DBManager.SetPlayerData("Chicken", new JSONData(1));
        HelmetPowerUp first = Scene.Pickup<HelmetPowerUp>("Helmet", 2);
        Engine.Set(first, "helmetPrefabs", new List<GameObject> { Engine.Prefab("Helmet0"), Engine.Prefab("Helmet1") });
        HelmetPowerUp second = Scene.Pickup<HelmetPowerUp>("Helmet", 3);
        WallScript wall = Scene.Wall(6);
        Engine.Run(0.7f);
        Transform head = chicken.transform.Find("HeadSocket");
        Assert.Equal("Helmet1(Clone)", head.GetChild(0).name);
        Assert.Equal(1, head.childCount);
        // The second helmet stays in place because a chicken already wearing one refuses another.
        Assert.True(second.gameObject.activeSelf);
        Assert.NotNull(chicken.GetComponent<HelmetCollision>());

        Engine.Run(0.5f);
        Assert.False(wall.gameObject.activeSelf);
        Assert.Equal(0, head.childCount);
        Assert.Null(chicken.GetComponent<HelmetCollision>());
    }

    [Fact]
    public void PickupsShrinkAndRefuseWhileAPowerupRuns() {
        Scene.Basics();
        MoverPowerUp mover = Scene.Pickup<MoverPowerUp>("MoverPickup", 3);
        Stats.PowerupActivated("Meteors");
        Engine.Run(1);
        Assert.Equal(0, Stats.mowersUsed);
        Assert.True(mover.gameObject.activeSelf);
        // Full scale (1, 1, 1) has a magnitude of about 1.73, so a value under 0.1 means almost
        // entirely shrunk.
        Assert.True(mover.transform.localScale.magnitude < 0.1f);
        Stats.PowerupDeactivated("Meteors");
        Engine.Run(1);
        Assert.True(mover.transform.localScale.x > 0.99f);
    }

    [Fact]
    public void PickupBelowThreeQuartersSizeIsRefusedAfterThePowerupEnds() {
        Scene.Basics();
        PowerUP pickup = Scene.PowerUp<StaminaPowerUp>("Stamina", 3);
        Stats.PowerupActivated("Meteors");
        Engine.Run(0.46f);
        Stats.PowerupDeactivated("Meteors");
        Engine.Run(0.3f);
        Assert.True(pickup.gameObject.activeSelf);
        Assert.False(Stats.IsPowerupActive());
    }

    [Fact]
    public void PooledPickupRestartsItsParticlesOnEachSpawn() {
        GameObject prefab = Engine.Prefab("Meteor");
        MeteorPowerup meteor = prefab.AddComponent<MeteorPowerup>();
        GameObject particles = Scene.Child(prefab, "Particles");
        ParticleSystem sparks = Scene.Child(particles, "Sparks").AddComponent<ParticleSystem>();
        Engine.Set(meteor, "particles", particles.transform);
        ObjectPool pool = new GameObject("Pool").AddComponent<ObjectPool>();
        Engine.Set(pool, "prefab", prefab);
        new GameObject("GameplayStats").AddComponent<GameplayStats>();

        GameObject spawned = pool.Spawn(Vector3.zero);
        ParticleSystem copy = spawned.GetComponentInChildren<ParticleSystem>();
        Engine.Run(1);
        Assert.True(copy.isPlaying);
        Assert.InRange(copy.time, 0.9f, 1.1f);
        spawned.SetActive(false);
        // Switching the object off returns it to the pool. The next spawn reuses that same object,
        // with its particles restarted from time 0.
        Assert.Same(spawned, pool.Spawn(Vector3.zero));
        Assert.Equal(0, copy.time);
        Assert.True(copy.isPlaying);
        Assert.False(sparks.isPlaying);
    }
}
