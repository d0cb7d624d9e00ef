/*
 * Tests that build small scenes, advance the engine by steps or by seconds, and then check the
 * text, logs, lifetimes and physics state that scene components leave behind. Most tests set
 * Application.platform before building the scene, because the expected leaderboard output, the log
 * lines and the start hint differ between desktop, Android and iPhone. Leaderboard tests read rows
 * from Scene.Leaderboard and check the log through the base class's Logged helper. The other tests
 * add components to new GameObjects and check their state before and after set run times.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneJobTests : SceneTest {
    [Fact]
    public void SteamBoardKeepsTheBestAndFillsRowsFromTheTop() {
        Application.platform = RuntimePlatform.WindowsPlayer;
        Text[] rows = Scene.Leaderboard();
        Engine.Run(0.1f);
        Leaderboard.Instance.InsertScore(120);
        Leaderboard.Instance.InsertScore(80);
        Leaderboard.Instance.ShowLeaderboard();
        Engine.Step();
        // Row 0 is the user name and row 1 is the best score with an "m" suffix, so 80 must not
        // appear; the unused rows are expected as empty strings.
        Assert.Equal(new[] { Environment.UserName, "120m", "", "", "", "" }, rows.Select(t => t.text));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void MobileBoardSignsInReportsAndFillsRows(RuntimePlatform platform) {
        Application.platform = platform;
        Text[] rows = Scene.Leaderboard();
        Engine.Step();
        Leaderboard.Instance.InsertScore(50);
        Leaderboard.Instance.ShowLeaderboard();
        Leaderboard.Instance.AddScore();
        // The "Play Games active" line is expected once on Android and never on iPhone.
        Assert.Equal(platform == RuntimePlatform.Android ? 1 : 0, Logged("Play Games active"));
        // After one InsertScore and one AddScore call, "Score added!" is expected twice.
        Assert.Equal(2, Logged("Score added!"));
        // Only three rows are checked, and the third is expected to be null, not empty as on
        // desktop.
        Assert.Equal(new[] { Environment.UserName, "50m", null }, rows.Take(3).Select(t => t.text));
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsEditor, "Leaderboard could not be found")]
    [InlineData(RuntimePlatform.Android, "Error retrieving leaderboard.")]
    public void MissingBoardIsLoggedAndLeavesTheRows(RuntimePlatform platform, string logged) {
        Application.platform = platform;
        Text[] rows = Scene.Leaderboard();
        // An empty board name should make the lookup fail and log the line given for each
        // platform.
        Engine.Set(Leaderboard.Instance, "steamLeaderboardName", "");
        // Rows are filled with "old" first, so the last assertion can show that the failed lookup
        // left them unchanged.
        foreach (Text row in rows) row.text = "old";
        Engine.Run(0.1f);
        Assert.True(Logged(logged) > 0);
        Assert.All(rows, row => Assert.Equal("old", row.text));
    }

    [Fact]
    public void LeaderboardInitAsksTheLeaderboardToShow() {
        Application.platform = RuntimePlatform.Android;
        Scene.Leaderboard();
        Engine.Step();
        // Building the scene and one step should log "android" twice with no other calls.
        Assert.Equal(2, Logged("android"));
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "Tap to play")]
    [InlineData(RuntimePlatform.WindowsPlayer, "Press space to play")]
    public void StartHintSuitsThePlatform(RuntimePlatform platform, string hint) {
        Application.platform = platform;
        GameObject label = new GameObject("Hint");
        Text text = label.AddComponent<Text>();
        label.AddComponent<StartHint>();
        // One step should let StartHint write the text for the current platform.
        Engine.Step();
        Assert.Equal(hint, text.text);
    }

    [Fact]
    public void TabEnterCallsSubscribers() {
        TabEvents tab = new GameObject("Tab").AddComponent<TabEvents>();
        // Calling Enter with no subscribers must not throw, and that call is not counted.
        tab.Enter();
        int entered = 0;
        tab.OnTabEnter += () => entered++;
        tab.Enter();
        Assert.Equal(1, entered);
    }

    [Fact]
    public void TunnelFiresOnceAndGoesAfterThePlayerLeaves() {
        Scene.Basics();
        GameObject tunnelObject = new GameObject("Tunnel");
        tunnelObject.transform.position = new Vector3(3, 0, 0);
        tunnelObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Tunnel tunnel = tunnelObject.AddComponent<Tunnel>();
        int entered = 0;
        tunnel.onTunnelEnter += () => entered++;
        // After one second the counter must be exactly 1, even though the trigger is not left at
        // once.
        Engine.Run(1);
        Assert.Equal(1, entered);
        // At 10.5 seconds in total the tunnel still exists, and by 11 seconds it must be
        // destroyed.
        Engine.Run(9.5f);
        Assert.True(tunnel);
        Engine.Run(0.5f);
        Assert.False(tunnel);
    }

    [Fact]
    public void RemoveInvisibleDestroysAfterLeavingTheView() {
        Scene.Basics();
        GameObject bush = new GameObject("Bush");
        bush.transform.position = new Vector3(1, 0, 0);
        bush.AddComponent<SpriteRenderer>();
        Engine.Set(bush.AddComponent<RemoveInvisible>(), "delayInSeconds", 1f);
        // With a 1-second delay, the bush still exists after 2.6 seconds and must be gone by 3.2
        // seconds.
        Engine.Run(2.6f);
        Assert.True(bush);
        Engine.Run(0.6f);
        Assert.False(bush);
    }

    [Fact]
    public void KnockedOutWallDropsItsPieces() {
        WallScript wall = Scene.Wall(5);
        Engine.Step();
        TestDrop piece = wall.GetComponentInChildren<TestDrop>();
        Rigidbody2D body = piece.GetComponent<Rigidbody2D>();
        Assert.False(body.simulated);
        // After the knockout the piece is detached, simulated and dynamic, moves up at 5 while
        // spinning at 500, and its collider is solid.
        wall.DestroyCallback();
        Assert.Null(piece.transform.parent);
        Assert.True(body.simulated && body.bodyType == RigidbodyType2D.Dynamic);
        Assert.Equal(5, body.velocity.y);
        Assert.Equal(500, body.angularVelocity);
        Assert.False(piece.GetComponent<BoxCollider2D>().isTrigger);
        Engine.Run(0.5f);
        // The upward speed of 5 keeps the piece above y = 0 half a second after the drop.
        Assert.True(piece.transform.position.y > 0);
        Engine.Run(9.6f);
        // The piece must be destroyed by 10.1 seconds after the drop.
        Assert.False(piece);
    }

    private class CountingConstraint : SkeletonUtilityConstraint {
        public int updates;

        public override void DoUpdate() { updates++; }
    }

    [Fact]
    public void ConstraintUpdatesWhileEnabledUnderASkeletonUtility() {
        GameObject skeleton = new GameObject("Skeleton");
        skeleton.AddComponent<SkeletonUtility>();
        GameObject bone = Scene.Child(skeleton, "Bone");
        bone.AddComponent<SkeletonUtilityBone>();
        CountingConstraint constraint = bone.AddComponent<CountingConstraint>();
        Engine.Run(0.1f);
        // In 0.1 seconds the constraint should update five times, and while it is disabled the
        // count must stay the same.
        Assert.Equal(5, constraint.updates);
        constraint.enabled = false;
        Engine.Run(0.1f);
        Assert.Equal(5, constraint.updates);
    }
}
