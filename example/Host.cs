/*
 * Registers two scenes with the scene manager and plays them headlessly from text commands. The
 * static constructor adds Intro and then Game, so their build indexes are 0 and 1. Game's builder
 * creates the camera, the UI objects, a column of walls, a spawner, and the player and monster
 * prefabs, setting their fields directly. Do parses one command per line: join a player, press or
 * release a key, run some seconds of frames, or click Play Again. Of the known commands, only wait
 * returns text: a snapshot from Screen of the scene, the clock, the visible UI, each player, wall
 * and monster, and the ammo count.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.Object;

// The host's part (Unity editor and player): builds the scenes and plays them.
public static class Host
{
    /// <summary>
    /// The static constructor runs before any member of Host is first used, so both scenes are
    /// registered before Start or Do asks for one; the order of the two Add calls fixes Intro at
    /// index 0 and Game at index 1.
    /// </summary>
    static Host()
    {
        SceneManager.Add("Intro", () => Make("Intro").AddComponent<Scenes>().skipScene = true);
        SceneManager.Add("Game", BuildGame);
    }

    /// <summary>
    /// This only records the index as pending; the scene is actually built at the start of the next
    /// frame, that is, during the first wait command.
    /// </summary>
    public static void Start(int scene) => SceneManager.LoadScene(scene);

    /// <summary>
    /// Every object made here joins the running scene at once. A positive body adds a Rigidbody2D
    /// and a square box collider of side body, so body 0.2 gives a 0.2 by 0.2 box, while the
    /// default 0 adds no physics at all.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", float body = 0)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = new(x, y);
        if (body > 0)
        {
            made.AddComponent<Rigidbody2D>();
            made.AddComponent<BoxCollider2D>().size = new(body, body);
        }
        return made;
    }

    static void BuildGame()
    {
        // The view is a half width and half height around the camera at the origin, so a body with
        // |x| > 12 or |y| > 7 counts as out of view.
        Make("Camera").AddComponent<Camera>().view = new(12, 7);
        var manager = Make("Game Manager");
        var game = manager.AddComponent<GameManager>();
        manager.AddComponent<Scenes>();
        game.timeText = Make("Time Text").AddComponent<Text>();
        game.EndText = Make("End Text").AddComponent<Text>();
        game.JoinTextsPanel = Make("Join Texts Panel");
        // Both join texts are children of the panel, so deactivating the panel alone hides them
        // both from GameObject.Find.
        game.JoinTextP1 = Make("Join Text P1", game.JoinTextsPanel);
        game.JoinTextP2 = Make("Join Text P2", game.JoinTextsPanel);
        game.PlayAgainButton = Make("Play Again Button");
        // Both bars start at 3, matching the hp of 3 that Players gives each player.
        Make("Fix Player HP").AddComponent<Slider>().value = 3;
        Make("Wreck Player HP").AddComponent<Slider>().value = 3;
        // This gives five walls at x = 3 for y = -2 to 2, in that order. With the default 1 by 1
        // box they form a solid column from y = -2.5 to 2.5, and since they have no Rigidbody2D
        // they never move.
        for (int y = -2; y <= 2; y++)
        {
            var wall = Make("Wall", null, 3, y, "Wall");
            wall.AddComponent<BoxCollider2D>();
            wall.AddComponent<Animator>();
            wall.AddComponent<BasicWall>().hp = 7;
        }
        var spawner = Make("Spawner");
        Make("Spawn Point", spawner, 10, 1);
        Make("Spawn Point", spawner, 10, -1);
        var spawning = spawner.AddComponent<Spawning>();
        spawning.minSpawnTime = 3;
        spawning.maxSpawnTime = 6;
        spawning.SpawnPoints = [];
        // The monster is a prefab kept out of the scene, so only its copies ever run.
        spawning.ObjectToSpawn = Monster();
        // Each join copies this whole prefab and sends OnPlayerJoined to the manager object,
        // passing the copy's PlayerInput.
        manager.AddComponent<PlayerInputManager>().playerPrefab = Players();
    }

    /// <summary>
    /// The prefab holds both players and a PlayerInput child, so every copy made on a join contains
    /// all of them.
    /// </summary>
    static GameObject Players()
    {
        var players = Make("Players");
        var fix = Make("Fix Player", players, tag: "Player", body: 1);
        Make("Fix Sprite", fix).AddComponent<Animator>();
        var fixPlayer = fix.AddComponent<FixPlayer>();
        fixPlayer.movementSpeed = 4;
        fixPlayer.fireRate = 0.5f;
        fixPlayer.hp = 3;
        // The array element points at the prefab's own particle system. Instantiate remaps it to
        // the copy's particle system, so each copy repairs with its own particles.
        fixPlayer.RepairParticles = [Make("Repair Particles", fix).AddComponent<ParticleSystem>()];
        var wreck = Make("Wreck Player", players, tag: "Player", body: 1);
        Make("Wreck Sprite", wreck).AddComponent<Animator>();
        var wreckPlayer = wreck.AddComponent<WreckPlayerControl>();
        wreckPlayer.movementSpeed = 4;
        wreckPlayer.fireRate = 0.3f;
        wreckPlayer.hp = 3;
        // The ammo is made at top level rather than under the players, so it needs its own
        // MakePrefab call to be kept out of the scene. Because it is a trigger, its hits arrive as
        // OnTriggerEnter2D instead of collisions.
        var ammo = wreckPlayer.AmmoPrefab = Make("Ammo", body: 0.2f);
        ammo.GetComponent<BoxCollider2D>().isTrigger = true;
        ammo.AddComponent<AmmoControl>().speed = 8;
        ammo.AddComponent<SelfDestroy>();
        ammo.MakePrefab();
        Make("Player Input", players).AddComponent<PlayerInput>();
        // MakePrefab removes the whole tree from the scene: both players, their sprites, the
        // particles and the input object.
        return players.MakePrefab();
    }

    static GameObject Monster()
    {
        var monster = Make("Basic Monster", tag: "Enemy", body: 1);
        var animator = Make("Monster Sprite", monster).AddComponent<Animator>();
        // The first state listed is entered first, so a monster starts in BasicMonsterWalk.
        animator.states = [new BasicMonsterWalk(), new BasicMonsterAttack(), new BasicMonsterHurt()];
        // Transitions are checked in list order and the first match wins. Any state goes to Hurt
        // on the hurt trigger, Walk and Attack switch on attack and walk, and Hurt returns to Walk
        // after 0.5 s, since its trigger is null.
        animator.transitions = [(null, "BasicMonsterHurt", "hurt", 0), ("BasicMonsterWalk", "BasicMonsterAttack", "attack", 0), ("BasicMonsterAttack", "BasicMonsterWalk", "walk", 0), ("BasicMonsterHurt", "BasicMonsterWalk", null, 0.5f)];
        var basicMonster = monster.AddComponent<BasicMonster>();
        basicMonster.speed = 1;
        basicMonster.MonsterAnimator = animator;
        return monster.MakePrefab();
    }

    public static string Do(string line)
    {
        // The line is split on single spaces, so doubled spaces or extra words fail every pattern
        // and fall through to the unknown-command reply.
        switch (line.Split(' '))
        {
            case ["join"]:
                FindObjectOfType<PlayerInputManager>()?.JoinPlayer();
                return "";
            // The key name is passed to InputAction.Press unchanged; down holds the key and up
            // releases it.
            case [("down" or "up") and var press, var key]:
                InputAction.Press(key, press == "down");
                return "";
            // Parsing with the invariant culture reads "0.5" the same in every locale; text that
            // is not a number falls through to the unknown-command reply.
            case ["wait", var time] when float.TryParse(time, CultureInfo.InvariantCulture, out var seconds):
                // Engine.Run rounds the seconds divided by the 0.02 s frame length to a count of
                // frames, so wait 0.1 runs 5 frames.
                Engine.Run(seconds);
                return Screen();
            case ["click"]:
                // The click counts only while Play Again Button exists and is active; reloading
                // Game by name takes effect at the start of the next frame.
                if (GameObject.Find("Play Again Button"))
                {
                    FindObjectOfType<Scenes>().LoadScene("Game");
                }
                return "";
        }
        return $"unknown command, skipped: {line}\n";
    }

    /// <summary>
    /// The header line comes first, followed by lines for Fix players, Wreck players, walls and
    /// monsters, then the ammo count. Every line after the header is joined with a newline and two
    /// spaces, and the whole text ends with a newline.
    /// </summary>
    static string Screen()
    {
        // Only names whose objects are currently active are listed, so a hidden panel drops both
        // join texts.
        var shown = new[] { "Join Text P1", "Join Text P2", "End Text", "Play Again Button" }.Where(name => GameObject.Find(name));
        var states = new[] { "Walk", "Attack", "Hurt" };
        return string.Join("\n  ", new[] { $"scene {SceneManager.GetActiveScene().name}, time {GameObject.Find("Time Text")?.GetComponent<Text>().text}, showing: {string.Join(", ", shown)}" }
            .Concat(FindObjectsOfType<FixPlayer>().Select(p => $"Fix Player {At(p)}, HP bar {Bar(p.HitpointsBar)}, particles playing: {p.GetComponentInChildren<ParticleSystem>().isPlaying}"))
            .Concat(FindObjectsOfType<WreckPlayerControl>().Select(p => $"Wreck Player {At(p)}, HP bar {Bar(p.HitpointsBar)}"))
            .Concat(FindObjectsOfType<BasicWall>().Select(w => $"wall {At(w)}, HP {w.hp}"))
            .Concat(FindObjectsOfType<BasicMonster>().Select(m => $"monster {At(m)}, HP {m.hp}, {states.FirstOrDefault(s => m.MonsterAnimator.GetCurrentAnimatorStateInfo(0).IsName("BasicMonster" + s))}"))
            .Append($"ammo: {FindObjectsOfType<AmmoControl>().Length}\n"));
    }

    /// <summary>
    /// When there is no bar the result is null, which the string interpolation prints as nothing.
    /// </summary>
    static float? Bar(GameObject bar) => bar?.GetComponent<Slider>().value;

    /// <summary>
    /// Positions are printed with one decimal place in the invariant culture, so (2.04, -0.96)
    /// prints as "at (2.0, -1.0)".
    /// </summary>
    static string At(Component c) => string.Create(CultureInfo.InvariantCulture, $"at ({c.transform.position.x:0.0}, {c.transform.position.y:0.0})");
}
