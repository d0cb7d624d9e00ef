/*
 * Builds a level along the x axis from the game's own components, runs it for about 16 seconds and
 * prints the chicken's state, the gameplay counters, the chest purchases and the leaderboard
 * texts. Scene helpers create each object with its colliders and layers. They fill private
 * serialized fields through Engine.Set, because no scene file supplies them. Prefabs from
 * Engine.Prefab stay outside the running scene until they are copied. Basics must run first: Main
 * finds the GameplayStats object it creates by name, and the camera it puts under the chicken is
 * what Camera.main returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Does the host's part, as Unity would: builds one scene from the game's own classes, runs frames and
// prints what happened.
public static class Program {
    public static void Main(string[] args) {
        // The first argument must name a RuntimePlatform member, such as Android, or Enum.Parse
        // throws; with no argument the run counts as a Windows player.
        Application.platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsPlayer;
        Chicken chicken = Scene.Basics();
        GameplayStats stats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        // Seeds sit at x = 2, 3 and 4, the first pickups the chicken meets as it moves right from
        // the origin.
        for (int x = 2; x <= 4; x++) Scene.Pickup<SeedScript>("Seed", x);
        Scene.Pickup<HelmetPowerUp>("Helmet", 5);
        Scene.Wall(8);
        Scene.Pickup<MoverPowerUp>("MoverPickup", 10);
        Scene.Wall(22);
        Scene.Human(25);
        // The pool starts empty; its first Spawn below instantiates a marker from the prefab set
        // in ChestPool.
        ObjectPool pool = Scene.ChestPool();
        Scene.Pickup<SkateboardPickup>("Skateboard", 50);
        // At the default speed of 5 and 0.02 s frames the chicken moves 0.1 per frame, so the 805
        // frames run below (5 + 800) carry it about 80.5 units, just past this last pickup at x =
        // 80, if no pickup changes its speed.
        Scene.PowerUp<SpeedPowerup>("Speed", 80);
        Text[] rows = Scene.Leaderboard();

        // The first five frames start every component before the pool spawns anything into the
        // scene.
        Engine.Run(0.1f);
        // The marker appears at x = 30, beyond the human at 25 and well ahead of the chicken,
        // which is near x = 0.5 after five frames.
        pool.Spawn(new Vector3(30, 0, 0));
        Engine.Run(16);

        Console.WriteLine("Chicken at " + chicken.transform.position + ", stamina " + chicken.stamina);
        Console.WriteLine("Seeds collected: " + stats.seedsCollected + ", movers used: " + stats.mowersUsed);
        Console.WriteLine("Distance on skateboard: " + stats.distanceOnSkateboard + ", power-up active: " + stats.IsPowerupActive());
        // Counts purchases under the product id given to the chest pickup in ChestPool; with none
        // recorded the count is 0.
        Console.WriteLine("Chests opened: " + SIS.DBManager.GetPurchase("chest_bronze"));
        // rows holds a Name and a Score text per row, so i steps by two and i / 2 + 1 numbers the
        // rows: i = 0, 2, 4 give rows 1, 2, 3.
        for (int i = 0; i < rows.Length; i += 2) Console.WriteLine("Row " + (i / 2 + 1) + ": '" + rows[i].text + "' '" + rows[i + 1].text + "'");
    }
}

/// <summary>Scene building, as a scene file would set it up; the tests reuse it.</summary>
public static class Scene {
    /// <summary>
    /// worldPositionStays false keeps the child's zero local position, so the child sits exactly on
    /// its parent.
    /// </summary>
    public static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Must run before anything looks up the shared objects, since Main finds GameplayStats by name
    /// right after this call.
    /// </summary>
    public static Chicken Basics() {
        new GameObject("GameplayStats").AddComponent<GameplayStats>();
        GameObject sfx = new GameObject("SFX");
        sfx.AddComponent<AudioSource>();
        HitSounds sounds = sfx.AddComponent<HitSounds>();
        sounds.powerup = new AudioClip { name = "powerup" };
        sounds.hitSound = new AudioClip { name = "hit" };
        GameObject canvas = new GameObject("UICanvas");
        Image popup = Child(canvas, "Popup").AddComponent<Image>();
        Engine.Set(canvas.AddComponent<PopupController>(), "popupImage", popup);

        GameObject player = new GameObject("Chicken") { tag = "Player" };
        // A kinematic body follows its velocity without gravity in Engine.Move, so the chicken
        // keeps y = 0.
        player.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        player.AddComponent<BoxCollider2D>();
        Chicken chicken = player.AddComponent<Chicken>();
        // Added after the Rigidbody2D, so that Glide's RequireComponent is met.
        player.AddComponent<Glide>().enabled = false;
        chicken.trailGameObject = Child(player, "Trail");
        chicken.trailGameObject.AddComponent<TrailRenderer>().enabled = false;
        Child(player, "HeadSocket");
        Child(player, "PowerupSocket");
        GameObject camera = Child(player, "Main Camera");
        // As a child of the player the camera travels with the chicken, and this tag makes it
        // Camera.main, which decides what counts as visible each frame.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return chicken;
    }

    /// <summary>
    /// Makes a trigger pickup on layer 8 at (x, y) and fills the private fields that its script
    /// type needs.
    /// </summary>
    public static T Pickup<T>(string name, float x, float y = 0) where T : MonoBehaviour, new() {
        GameObject pickup = new GameObject(name) { layer = 8 };
        pickup.transform.position = new Vector3(x, y, 0);
        pickup.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        // The pickup has no body of its own; Engine reports a contact only when at least one side
        // has one, here the chicken's.
        pickup.AddComponent<BoxCollider2D>().isTrigger = true;
        T script = pickup.AddComponent<T>();
        // Engine.Set writes a field by name and throws if the script type has no such field.
        if (script is SeedScript) Engine.Set(script, "sounds", new[] { new AudioClip { name = "seed" } });
        if (script is HelmetPowerUp) Engine.Set(script, "helmetPrefabs", new List<GameObject> { Engine.Prefab("Helmet") });
        if (script is SkateboardPickup skateboard) skateboard.duration = 3;
        // Each mover pickup gets its own Mover prefab, built by Sweeper.
        if (script is MoverPowerUp) Engine.Set(script, "moverPrefab", Sweeper<Mover>("Mover"));
        if (script is RedneckPowerUp) Engine.Set(script, "redneckPrefab", Sweeper<Redneck>("Redneck"));
        return script;
    }

    /// <summary>A pickup carrying a timed power-up prefab of type T.</summary>
    public static PowerUP PowerUp<T>(string name, float x, float duration = 5) where T : PowerupScript, new() {
        // The power-up lives on a prefab outside the scene, so it receives no messages unless it
        // is copied with Instantiate.
        GameObject prefab = Engine.Prefab(name);
        T power = prefab.AddComponent<T>();
        power.durationInSeconds = duration;
        // Only MagnetScript and GlidePowerupScript get an Animator, stored in their private
        // animator field.
        if (power is MagnetScript || power is GlidePowerupScript) Engine.Set(power, "animator", prefab.AddComponent<Animator>());
        // For the name Speed this is a PowerUP on an object named SpeedPickup at x, whose
        // powerupPrefab is the prefab above.
        PowerUP pickup = Pickup<PowerUP>(name + "Pickup", x);
        Engine.Set(pickup, "powerupPrefab", prefab);
        return pickup;
    }

    /// <summary>A mover or redneck prefab: a fast body with a trigger that clears what it meets.</summary>
    public static GameObject Sweeper<T>(string name) where T : MonoBehaviour, new() {
        GameObject prefab = Engine.Prefab(name);
        // Kinematic, so Engine moves it by its velocity alone, without gravity.
        prefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        prefab.AddComponent<BoxCollider2D>().isTrigger = true;
        prefab.AddComponent<SpriteRenderer>();
        // WallDestroy and LightCollision copy these two effect prefabs.
        CollisionEvents effects = prefab.AddComponent<CollisionEvents>();
        Engine.Set(effects, "wallDestroyEffect", Engine.Prefab("WallDust"));
        Engine.Set(effects, "lightCollisionEffect", Engine.Prefab("Hit"));
        prefab.AddComponent<T>();
        // Only the Redneck prefab gets a child trigger with a Sensor, 2 units ahead along x.
        if (typeof(T) == typeof(Redneck)) {
            GameObject sensor = Child(prefab, "Sensor");
            sensor.transform.localPosition = new Vector3(2, 0, 0);
            sensor.AddComponent<BoxCollider2D>().isTrigger = true;
            sensor.AddComponent<Sensor>();
        }
        return prefab;
    }

    /// <summary>A wall in a level segment, with three pieces that drop when it is knocked out.</summary>
    public static WallScript Wall(float x) {
        // The wall's collider and WallScript share the Wall object, which KnockOut reaches through
        // GetComponentInParent.
        GameObject wall = Child(new GameObject("Segment"), "Wall");
        // Layer 9 is what HelmetCollision.KnockOut treats as a wall.
        wall.layer = 9;
        wall.transform.position = new Vector3(x, 0, 0);
        wall.AddComponent<BoxCollider2D>();
        for (int i = 0; i < 3; i++) {
            GameObject piece = Child(wall, "Piece");
            // Pieces at local y = -1, 0 and 1 stack up the wall; each one carries a TestDrop for
            // WallScript to drop.
            piece.transform.localPosition = new Vector3(0, i - 1, 0);
            piece.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            piece.AddComponent<BoxCollider2D>().isTrigger = true;
            piece.AddComponent<TestDrop>();
        }
        return wall.AddComponent<WallScript>();
    }

    public static Human Human(float x) {
        // Layer 11 is what KnockOut treats as a human; there is no body, so the chicken's body
        // supplies the contact.
        GameObject human = new GameObject("Human") { layer = 11 };
        human.transform.position = new Vector3(x, 0, 0);
        human.AddComponent<BoxCollider2D>();
        return human.AddComponent<Human>();
    }

    /// <summary>A pool of chest-spawner markers; its scene settings make each marker spawn a chest.</summary>
    public static ObjectPool ChestPool() {
        GameObject chest = Engine.Prefab("Chest");
        chest.AddComponent<SpriteRenderer>();
        chest.AddComponent<BoxCollider2D>().isTrigger = true;
        ChestPickup pickup = chest.AddComponent<ChestPickup>();
        Engine.Set(pickup, "icon", new Sprite { name = "chest" });
        // Main reads this product id from DBManager to count opened chests.
        Engine.Set(pickup, "product_id", "chest_bronze");
        GameObject marker = Engine.Prefab("ChestSpawner");
        ChestSpawner spawner = marker.AddComponent<ChestSpawner>();
        Engine.Set(spawner, "chestPickupPrefab", chest);
        Engine.Set(spawner, "baseProbability", 1f);
        ObjectPool pool = new GameObject("ChestPool").AddComponent<ObjectPool>();
        // The pool copies the marker, not the chest; the marker's ChestSpawner holds the chest
        // prefab.
        Engine.Set(pool, "prefab", marker);
        return pool;
    }

    /// <summary>A Leaderboard with three rows of Label/Name/Score texts and a LeaderboardInit; returns the texts.</summary>
    public static Text[] Leaderboard() {
        GameObject board = new GameObject("Leaderboard");
        GameObject content = Child(board, "Content");
        List<Text> texts = new List<Text>();
        for (int i = 0; i < 3; i++) {
            // Each row is Content/Row/Label with Name and Score children, matching the userName
            // and userScore values set below.
            GameObject label = Child(Child(content, "Row"), "Label");
            texts.Add(Child(label, "Name").AddComponent<Text>());
            texts.Add(Child(label, "Score").AddComponent<Text>());
        }
        Leaderboard leaderboard = board.AddComponent<Leaderboard>();
        Engine.Set(leaderboard, "content", content);
        Engine.Set(leaderboard, "userName", "Name");
        Engine.Set(leaderboard, "userScore", "Score");
        // Matches the three rows built above.
        Engine.Set(leaderboard, "maxEntries", 3);
        Engine.Set(leaderboard, "steamLeaderboardName", "Distance");
        Engine.Set(leaderboard, "androidLeaderboardName", "distance_android");
        Engine.Set(leaderboard, "iOSLeaderboardName", "distance_ios");
        new GameObject("LeaderboardInit").AddComponent<LeaderboardInit>();
        // The texts come in Name, Score order per row, which the pairing loop in Main relies on.
        return texts.ToArray();
    }
}
