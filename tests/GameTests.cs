/*
 * Plays the game through Host commands and checks both the text snapshots and component state
 * directly. Each test first restarts a scene with Host.Start; Join builds Game and joins one
 * player, Spawn copies the monster prefab straight into place, and Flying counts moving ammo. Many
 * assertions use regular expressions that depend on the line order Screen writes, and on the 0.02
 * s frame, which turns waits into whole frame counts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// The commands run in order and their outputs are joined; since only wait and unknown commands
    /// return text, the result is the sequence of wait snapshots.
    /// </summary>
    static string Play(params string[] lines) => string.Concat(lines.Select(Host.Do));

    // The Game scene, the Fix player joined, the spawners off.
    static FixPlayer Join()
    {
        // Start only marks the scene as pending; Game is built in the first of the 5 frames of
        // wait 0.1, which happens before the join.
        Host.Start(1);
        Play("wait 0.1", "join");
        return FindObjectOfType<FixPlayer>();
    }

    /// <summary>
    /// Spawn copies the spawner's prefab at a chosen point, so no spawn timing is involved.
    /// </summary>
    static BasicMonster Spawn(float x, float y) => Instantiate(FindObjectOfType<Spawning>().ObjectToSpawn, new Vector3(x, y), Quaternion.identity).GetComponent<BasicMonster>();

    static int Flying() => FindObjectsOfType<AmmoControl>().Count(a => a.GetComponent<Rigidbody2D>().velocity != Vector2.zero);

    [Fact]
    public void IntroMovesOnToGame()
    {
        Host.Start(0);
        // At 6.9 s, which is 345 frames, Intro is still shown; by 7.1 s Game is active, so the
        // switch falls between the two.
        Assert.StartsWith("scene Intro", Play("wait 6.9"));
        Assert.StartsWith("scene Game", Play("wait 0.2"));
    }

    [Fact]
    public void PlayersJoinAsFixThenWreckAndStartTheGame()
    {
        Join();
        Assert.Matches("showing: Join Text P2\n  Fix Player.*\n  wall", Play("wait 0.1"));
        Assert.Matches("showing: \n  Fix Player.*\n  Wreck Player.*\n  wall", Play("join", "wait 0.1"));
    }

    [Fact]
    public void SpawnersSendMonstersFromTheirPointsOnlyOnceTheGameRuns()
    {
        Join();
        // With only one player joined, no monster appears in 7 s; after the second join, one
        // appears within 2 frames at a spawn point, (10, 1) or (10, -1).
        Assert.DoesNotContain("monster", Play("wait 7"));
        Assert.Matches(@"monster at \(10\.0, -?1\.0\)", Play("join", "wait 0.04"));
    }

    [Fact]
    public void MonsterWalksToThePlayerFacingIt()
    {
        Join();
        var monster = Spawn(-6, 4);
        Play("wait 1");
        var at = monster.transform.position;
        // The monster starts sqrt(52), about 7.21, from the player at the origin; one second at
        // speed 1 leaves it about 6.2 away.
        Assert.InRange(at.magnitude, 6.1f, 6.3f);
        // Facing means transform.right points along the unit vector toward the origin, which is
        // -at / |at|, checked to 2 decimals.
        Assert.Equal(-at.x / at.magnitude, monster.transform.right.x, 2);
    }

    [Fact]
    public void MonsterAtAWallHitsItEverySecondUntilItBreaksThenWalksOn()
    {
        Join();
        Spawn(5, 0);
        Spawn(-6, 4);
        // The middle wall still has all 7 HP while the first monster stands at it attacking with
        // HP 3; after one more second the wall is down to 6.
        Assert.Matches(@"\(3\.0, 0\.0\), HP 7\n(.*\n)*.*HP 3, Attack", Play("wait 1.5"));
        Assert.Contains("(3.0, 0.0), HP 6", Play("wait 1"));
        var screen = Play("wait 7");
        // One hit per second takes the wall from 6 to 0 within the next 7 s, after which the
        // monster walks on past x = 3.
        Assert.DoesNotContain("(3.0, 0.0)", screen);
        Assert.Matches(@"\(3\.\d, 0\.0\), HP 3, Walk", screen);
    }

    [Fact]
    public void FixPlayerMovesAndHoldingSpaceRepairsTheWallAheadUpToSeven()
    {
        Join();
        // Index 2 is the middle wall at y = 0, because the walls are created from y = -2 upward
        // and FindObjectsOfType keeps scene order.
        FindObjectsOfType<BasicWall>()[2].hp = 5;
        // Holding d for 0.5 s at speed 4 moves the player 2 units, to x = 2, one unit in front of
        // the wall; holding space then repairs it from 5 to 6 within 0.1 s.
        var screen = Play("down d", "wait 0.5", "up d", "down space", "down d", "wait 0.1");
        Assert.Contains("Fix Player at (2.0, 0.0), HP bar 3, particles playing: True", screen);
        Assert.Contains("(3.0, 0.0), HP 6", screen);
        // After 1.5 s more of repair, HP has reached 7 and stays there, and releasing space stops
        // the particles.
        screen = Play("wait 1.5", "up space", "up d", "wait 0.1");
        Assert.Contains("Fix Player at (2.0, 0.0), HP bar 3, particles playing: False", screen);
        Assert.Contains("(3.0, 0.0), HP 7", screen);
        Assert.Equal(2, GameObject.Find("Fix Player HP").transform.position.x, 1);
    }

    [Fact]
    public void WreckPlayerMovesAndShootsOnceAFireRate()
    {
        Join();
        Play("join", "wait 0.3", "down enter", "up enter", "wait 0.1");
        Assert.Equal(1, Flying());
        Assert.Contains("Wreck Player at (2.0, 0.0)", Play("down rightArrow", "wait 0.5", "up rightArrow", "down enter", "up enter", "wait 0.1"));
        Assert.Equal(2, GameObject.Find("Wreck Player HP").transform.position.x, 1);
        var ammo = FindObjectsOfType<AmmoControl>();
        Assert.Equal(8, ammo.Max(a => a.GetComponent<Rigidbody2D>().velocity.x));
        // This shot comes 0.1 s after the previous one, less than the 0.3 s fire rate, so no new
        // ammo appears.
        Play("down enter", "up enter", "wait 0.1");
        Assert.Equal(ammo.Length, FindObjectsOfType<AmmoControl>().Length);
    }

    [Fact]
    public void AmmoHurtsAMonsterAndIsGoneOrLeavesTheView()
    {
        Join();
        var monster = Spawn(6, 0);
        // A shot from x near 0 hits the monster standing at (6, 0), taking its HP from 3 to 2 and
        // sending it to Hurt.
        Assert.Contains("HP 2, Hurt", Play("join", "down rightArrow", "wait 0.02", "up rightArrow", "wait 0.3", "down enter", "up enter", "wait 0.8"));
        Assert.True(!monster.GetComponent<BoxCollider2D>().enabled && Flying() == 0);
        Play("down upArrow", "wait 0.02", "up upArrow", "down enter", "up enter", "wait 0.1");
        Assert.Equal(1, Flying());
        Play("wait 1");
        Assert.Equal(0, Flying());
        // From HP 2, two more Damage calls remove the monster by the next snapshot.
        monster.Damage(Vector2.zero);
        monster.Damage(Vector2.zero);
        Assert.DoesNotContain("monster", Play("wait 0.1"));
    }

    [Fact]
    public void PlayerBehindABrokenWallIsHurtUntilTheGameEndsAndTheTimerStandsUntilPlayAgain()
    {
        Join();
        Play("join", "down d", "wait 0.5", "up d");
        // With only 1 HP, the middle wall breaks on the first hit, leaving the Fix player at x = 2
        // exposed to the monster.
        FindObjectsOfType<BasicWall>()[2].hp = 1;
        Spawn(5, 0);
        Assert.Contains("Fix Player at (2.0, 0.0), HP bar 2", Play("wait 3.5"));
        // The clock stops at 00:05 once the Fix player's bar reaches 0, and the end text and
        // button appear.
        Assert.Matches("time 00:05, showing: End Text, Play Again Button\n  Fix Player at .*, HP bar 0", Play("wait 2"));
        string Still(string screen) => Regex.Replace(screen, "monster.*", "");
        // Removing every line from "monster" onward leaves only monster lines free to change, so
        // the clock and the players must stand still even while a is held for 7 s.
        Assert.Equal(Still(Play("wait 0.02")), Still(Play("down a", "wait 7", "up a")));
        // The click reloads Game with no players joined, so Join Text P1 shows again and pressing
        // enter fires nothing.
        Assert.Matches("Join Text P1\n(.*\n)*  ammo: 0\n$", Play("click", "wait 0.4", "down enter", "up enter", "wait 0.1"));
    }

    [Fact]
    public void SelfDestroyRemovesItsObjectAfterFiveSeconds()
    {
        Join();
        Play("join");
        var ammo = Instantiate(FindObjectOfType<WreckPlayerControl>().AmmoPrefab, new Vector3(0, 0), Quaternion.identity);
        Play("wait 4.9");
        // Comparing with null goes through Object's ==, which counts a destroyed object as null;
        // the ammo survives 4.9 s and is gone by 5.1 s.
        Assert.True(ammo != null);
        Play("wait 0.2");
        Assert.True(ammo == null);
    }

    [Fact]
    public void TeleportPutsItsObjectOnAWholeSpot()
    {
        // The player is created outside any scene builder, and OnTeleport is called directly
        // rather than through a frame.
        var player = new GameObject("Player").AddComponent<SimpleMultiplayerPlayer>();
        player.OnTeleport();
        var at = player.transform.position;
        // x and z must be whole numbers in the range [-75, 75), and y must be exactly 0.5.
        Assert.True(at.x == (int)at.x && at.z == (int)at.z && at.y == 0.5f && at.x >= -75 && at.x < 75 && at.z >= -75 && at.z < 75);
    }
}
