/*
 * Checks power-ups in a simulated scene. Most tests place a pickup or power-up alongside the
 * chicken from Scene.Basics, advance time into the effect and then past its end, and assert the
 * effect, its undoing and Stats.IsPowerupActive. Prefabs and private fields are set up through
 * Engine.Prefab and Engine.Set, and Socket finds the chicken's PowerupSocket child, where the
 * magnet appears.
 */
using SIS;
using UnityEngine;
using Xunit;

public class PowerupTests : SceneTest {
    private static Transform Socket(Chicken chicken) { return chicken.transform.Find("PowerupSocket"); }

    [Fact]
    public void MagnetPullsNearbyPickupsUntilItEnds() {
        Chicken chicken = Scene.Basics();
        Scene.PowerUp<MagnetScript>("Magnet", 1, 2);
        // Layer 8 is the one LayerMask names Pickup. The coin starts at y 1.4 and must drop below
        // 1.3 to show the pull.
        GameObject coin = new GameObject("Coin") { layer = 8 };
        coin.AddComponent<BoxCollider2D>().isTrigger = true;
        coin.transform.position = new Vector3(4, 1.4f, 0);
        Engine.Run(1);
        Assert.Equal("Magnet", Socket(chicken).GetChild(0).name);
        Assert.True(Stats.IsPowerupActive());
        Assert.True(coin.transform.position.y < 1.3f);
        // 1 s plus 1.1 s makes 2.1 s, past the 2 given to Scene.PowerUp, so the magnet has left
        // the socket.
        Engine.Run(1.1f);
        Assert.Equal(0, Socket(chicken).childCount);
        Assert.False(Stats.IsPowerupActive());
    }

    [Fact]
    public void GlideLowersGravityWhileFallingAndResetsIt() {
        Chicken chicken = Scene.Basics();
        Rigidbody2D body = chicken.GetComponent<Rigidbody2D>();
        // Forced to Dynamic, whatever Scene.Basics set, so the chicken can fall and the glide
        // applies.
        body.bodyType = RigidbodyType2D.Dynamic;
        Scene.PowerUp<GlidePowerupScript>("Glide", 1, 1);
        Engine.Run(0.5f);
        Assert.True(chicken.GetComponent<Glide>().enabled);
        Assert.True(body.gravityScale < 1);
        Engine.Run(0.6f);
        Assert.False(chicken.GetComponent<Glide>().enabled);
        Assert.Equal(1, body.gravityScale);
        Assert.False(Stats.IsPowerupActive());
    }

    [Fact]
    public void SpeedPowerupBoostsAndDestroysThenReportsItsEnd() {
        Chicken chicken = Scene.Basics();
        Scene.PowerUp<SpeedPowerup>("Speed", 1, 1);
        Engine.Run(0.5f);
        Assert.Equal(7, chicken.speed);
        Assert.True(chicken.destroyerMode);
        Assert.True(chicken.trailGameObject.GetComponent<TrailRenderer>().enabled);
        Assert.NotNull(chicken.GetComponent<SlideCollisionResolver>());
        // The checks at 0.5 s and 1.1 s fall either side of the 1 given to Scene.PowerUp: speed 7
        // and destroyer mode while boosted, and speed 5 afterwards.
        Engine.Run(0.6f);
        Assert.Equal(5, chicken.speed);
        Assert.False(chicken.destroyerMode);
        Assert.Null(chicken.GetComponent<SlideCollisionResolver>());
        Assert.False(Stats.IsPowerupActive());
    }

    [Fact]
    public void StaminaPowerupStopsStaminaLoss() {
        Chicken chicken = Scene.Basics();
        Scene.PowerUp<StaminaPowerUp>("Stamina", 1, 1);
        // Takes one step first, so the baseline stamina is read once the power-up is in effect.
        Engine.Step();
        float stamina = chicken.stamina;
        Engine.Run(0.9f);
        Assert.Equal(stamina, chicken.stamina);
        Engine.Run(0.2f);
        Assert.Equal(1, chicken.staminaLossFactor);
        Assert.False(Stats.IsPowerupActive());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ViagraLengthensPowerupsByHalfOnlyWhenBought(bool bought) {
        // Bought viagra stretches power-ups by half, so the stamina power-up's 1 becomes 1.5 s. At
        // 1.2 s it is therefore still running only when bought.
        if (bought) DBManager.IncreaseVirtualPurchase("viagra", 1);
        Scene.Basics();
        Scene.PowerUp<StaminaPowerUp>("Stamina", 1, 1);
        Engine.Run(1.2f);
        Assert.Equal(bought, Stats.IsPowerupActive());
        // 0.4 s more reaches 1.6 s, past 1.5, so the power-up has ended either way before the
        // skateboard at 10 is reached. A running power-up would make the pickup be refused.
        Engine.Run(0.4f);
        Scene.Pickup<SkateboardPickup>("Skateboard", 10);
        Engine.Run(1);
        // lifeTime is 3 when not bought and 3 × 1.5 = 4.5 when bought.
        Assert.Equal(bought ? 4.5f : 3, GameObject.FindGameObjectWithTag("Player").GetComponent<SlidePowerUp>().lifeTime);
    }

    [Fact]
    public void SkateboardBoostsFadesAndCountsDistance() {
        Chicken chicken = Scene.Basics();
        Scene.Pickup<SkateboardPickup>("Skateboard", 1);
        Engine.Run(0.5f);
        Assert.Equal(7, chicken.speed);
        Assert.True(chicken.destroyerMode);
        Assert.NotNull(chicken.GetComponent<SlideCollisionResolver>());
        Assert.True(Stats.IsPowerupActive());
        Engine.Run(1.5f);
        Assert.InRange(chicken.speed, 6, 7);
        // 3.1 s in all is just past the skateboard's 3 s lifetime, so the SlidePowerUp is gone and
        // speed is back to 5 to three decimals.
        Engine.Run(1.1f);
        Assert.Null(chicken.GetComponent<SlidePowerUp>());
        Assert.Equal(5, chicken.speed, 3);
        Assert.False(chicken.trailGameObject.GetComponent<TrailRenderer>().enabled);
        Assert.False(Stats.IsPowerupActive());
        Assert.InRange(Stats.distanceOnSkateboard, 17, 19);
    }

    [Fact]
    public void MoverClearsWallsHumansAndTrapsUntilItLeavesTheView() {
        Chicken chicken = Scene.Basics();
        Scene.Pickup<MoverPowerUp>("MoverPickup", 1);
        WallScript wall = Scene.Wall(20);
        Human human = Scene.Human(24);
        // The trap is a bare collider on layer 12, which LayerMask names Trap. It stands behind
        // the wall at 20 and the human at 24.
        GameObject trap = new GameObject("Trap") { layer = 12 };
        trap.transform.position = new Vector3(28, 0, 0);
        trap.AddComponent<BoxCollider2D>();
        Engine.Step();
        GameObject mover = GameObject.Find("Mover(Clone)");
        // The mover starts 3.5 behind the chicken and must overtake it, as checked below.
        Assert.Equal(chicken.transform.position.x - 3.5f, mover.transform.position.x, 3);
        Assert.Equal(1, Stats.mowersUsed);
        Engine.Run(4.8f);
        Assert.True(mover.GetComponent<Rigidbody2D>().velocity.x > chicken.GetVelocity().x);
        Assert.False(wall.gameObject.activeSelf);
        Assert.Null(wall.GetComponentInChildren<TestDrop>());
        Assert.True(human.dead);
        Assert.False(trap.activeSelf);
        Assert.NotNull(GameObject.Find("WallDust(Clone)"));
        Assert.NotNull(GameObject.Find("Hit(Clone)"));
        Assert.Equal(2, Logged("Sound: hit"));
        Assert.True(Stats.IsPowerupActive());
        Engine.Run(4);
        Assert.False(Stats.IsPowerupActive());
        // The mover found earlier has been destroyed, so it now tests false.
        Assert.False(mover);
    }

    [Fact]
    public void RedneckSensorKillsHumansAheadSilently() {
        Chicken chicken = Scene.Basics();
        Scene.Pickup<RedneckPowerUp>("RedneckPickup", 1);
        Human human = Scene.Human(20);
        Engine.Step();
        GameObject redneck = GameObject.Find("Redneck(Clone)");
        Assert.Equal(chicken.transform.position.x - 2, redneck.transform.position.x, 3);
        Assert.True(Stats.IsPowerupActive());
        while (!human.dead) Engine.Step();
        Assert.True(redneck.transform.position.x < 18.5f);
        Assert.Equal(0, Logged("Sound: hit"));
    }

    [Fact]
    public void MeteorsFollowTheCamera() {
        Scene.Basics();
        MeteorPowerup pickup = Scene.Pickup<MeteorPowerup>("MeteorPickup", 1);
        Engine.Set(pickup, "meteorsPrefab", Engine.Prefab("Meteors"));
        Engine.Step();
        Assert.NotNull(Camera.main.transform.Find("Meteors"));
        Assert.False(pickup.gameObject.activeSelf);
        Assert.Equal(1, Logged("Sound: powerup"));
    }

    [Fact]
    public void SquirrelsThrowChestnutsThenLeave() {
        GameObject prefab = Engine.Prefab("Squirrels");
        SquirrelsController controller = prefab.AddComponent<SquirrelsController>();
        GameObject squirrelObject = Scene.Child(prefab, "Squirrel");
        Squirrel squirrel = squirrelObject.AddComponent<Squirrel>();
        squirrel.targetY = 2;
        Engine.Set(squirrel, "throwDelay", 1f);
        GameObject nut = Scene.Child(squirrelObject, "Chestnut");
        nut.AddComponent<Rigidbody2D>().simulated = false;
        Engine.Set(squirrel, "chestnut", nut.AddComponent<Chestnut>());
        Engine.Set(controller, "squirrels", new System.Collections.Generic.List<Squirrel> { squirrel });
        Scene.Basics();
        SquirrelPowerup pickup = Scene.Pickup<SquirrelPowerup>("SquirrelPickup", 1);
        Engine.Set(pickup, "squirrelsPrefab", prefab);

        Engine.Run(1.1f);
        Transform group = Camera.main.transform.Find("Squirrels");
        Assert.True(Stats.IsPowerupActive());
        Assert.True(group.GetChild(0).position.y > 1.5f);
        // Transform.Find only searches direct children, so finding the chestnut directly under the
        // group shows it has left the squirrel. Its body is now simulated and flying upward.
        Rigidbody2D thrown = group.Find("Chestnut").GetComponent<Rigidbody2D>();
        Assert.True(thrown.simulated && thrown.velocity.y > 0);
        Engine.Run(2.5f);
        Assert.False(Stats.IsPowerupActive());
        // Once the power-up ends, the squirrel's targetY has changed from 2 to 5.
        Assert.Equal(5, group.GetChild(0).GetComponent<Squirrel>().targetY);
        Engine.Run(3.1f);
        // After 3.1 s more, the whole group has been destroyed.
        Assert.False(group);
    }
}
