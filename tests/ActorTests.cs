using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ActorTests : World
{
    /// <summary>
    /// Writes to the file of the GameStatus found at call time. The tests call it from inside a
    /// Play setup callback, before the actors run.
    /// </summary>
    static void Difficulty(GameFile.DifficultyLevel difficulty) { Find<GameStatus>().File.Difficulty = difficulty; }

    /// <summary>
    /// Defaults to PercentRun 100 and DistanceToScare 2. The tests place the player 1 or 0 units
    /// away to get a scare, or 3 units away to get none. The optional setup runs after these
    /// defaults, so it can override them, as the chance test does by setting PercentRun to 60.
    /// </summary>
    static EventController Event(Action<EventController> setup = null)
    {
        EventController scare = Add<EventController>("Event");
        scare.Properties.PercentRun = 100;
        scare.Properties.DistanceToScare = 2;
        scare.GetComponent<AudioSource>().clip = new AudioClip { length = 1 };
        setup?.Invoke(scare);
        return scare;
    }

    static void Message(Component target, string message, Component other) { target.gameObject.SendMessage(message, other); }

    /// <summary>
    /// The sight sphere's radius of 4 is the base the fear test scales. The same prefab fills all
    /// ten prefab slots, so whichever slot the level picks, it spawns this monster. There is one
    /// spawn, on the game file's key path with RoomIndex -1.
    /// </summary>
    static void SpawnMonster(LevelManager level)
    {
        GameObject monster = Prefab("Monster", "Untagged", typeof(MonsterController));
        MonsterController m = monster.GetComponent<MonsterController>();
        m.MonsterRenderer = Add<MeshRenderer>("Body", monster.transform);
        m.DefaultMaterial = m.MonsterRenderer.material;
        m.OutlineMaterial = new Material(Shader.Find("Standard"));
        m.WalkingSound = new AudioClip { length = 1 };
        m.FrighteningSound = new AudioClip { length = 1 };
        monster.GetComponent<SphereCollider>().radius = 4;
        level.MonstersPrefabs = Enumerable.Repeat(monster, 10).ToArray();
        level.MonstersSpawns = new[] { new MonsterSpawn { Path = Find<GameStatus>().File.KeyPath, RoomIndex = -1, Point = Point(10) } };
    }

    [Fact]
    public void UnlockingADoorOpensItOnceRecordsItAndTheLastGivesTravelerAndTheGoldKeyTheOutro()
    {
        GameObject[] covers = null;
        GameStatus game = Play(level =>
        {
            // Both sizes are 2, which matches the two-entry OpenedDoors array asserted below.
            Sizes(Find<GameStatus>(), 2, 2);
            covers = new[] { Make("Cover0"), Make("Cover1") };
            level.Rooms = new[] { new RoomInfo { Index = 0, CoverBox = covers[0] }, new RoomInfo { Index = 1, CoverBox = covers[1] } };
            foreach (KeySpawn.Keys key in new[] { KeySpawn.Keys.Red, KeySpawn.Keys.Gold })
            {
                DoorController door = Add<DoorController>("Door");
                // The red door takes Index 0 and the gold door Index 1. These are the positions
                // expected to flip in OpenedDoors.
                door.Index = (byte)(key == KeySpawn.Keys.Red ? 0 : 1);
                door.RoomIndex2 = 1;
                door.KeyToUnlocked = key;
                door.DoorCollider = Add<BoxCollider>("Door", door.transform);
                door.BarrierCollider = Add<BoxCollider>("Barrier", door.transform);
                // The barrier starts disabled so that the test can see it switch on after the door
                // opens.
                door.BarrierCollider.enabled = false;
                door.FrameRenderer = Add<MeshRenderer>("Frame", door.transform);
                door.DefaultMaterial = door.FrameRenderer.material;
                door.OutlineMaterial = new Material(Shader.Find("Standard"));
                door.GetComponent<AudioSource>().clip = new AudioClip { length = 2 };
            }
        });
        DoorController[] doors = FindAll<DoorController>();
        CutsceneController cutscene = Find<CutsceneController>();

        // The second call must change nothing. The Open trigger is expected exactly once.
        doors[0].Unlocked();
        doors[0].Unlocked();
        Assert.Equal(new[] { "Open" }, doors[0].GetComponent<Animator>().Triggers);
        Assert.True(doors[0].GetComponent<AudioSource>().isPlaying);
        // Opening this one door is expected to hide both room covers, not only one.
        Assert.False(doors[0].DoorCollider.enabled || doors[0].Locked || covers.Any(c => c.activeSelf));
        Assert.Equal(new[] { true, false }, game.File.OpenedDoors);
        Assert.False(AchievementController.CheckAchievement("ACH_Traveler") || cutscene.Run);
        // 2.9 seconds after unlocking, the barrier is still off. After 0.2 seconds more (3.1 in
        // all) it is on, so it switches on somewhere in that window.
        Host.Run(2.9f);
        Assert.False(doors[0].BarrierCollider.enabled);
        Host.Run(0.2f);
        Assert.True(doors[0].BarrierCollider.enabled);

        // Only the last door, the gold-key one, unlocks ACH_Traveler and starts the cutscene as
        // the outro (Intro false).
        doors[1].Unlocked();
        Assert.True(AchievementController.CheckAchievement("ACH_Traveler"));
        Assert.True(cutscene.Run && !cutscene.Intro);

        // true swaps in the outline material and false restores the default one. Assert.Same
        // checks the exact instances.
        doors[1].ChangeMaterial(true);
        Assert.Same(doors[1].OutlineMaterial, doors[1].FrameRenderer.material);
        doors[1].ChangeMaterial(false);
        Assert.Same(doors[1].DefaultMaterial, doors[1].FrameRenderer.material);
    }

    [Fact]
    public void AnEventScaresThePlayerNearItThenWaitsItsIntervalAndResetsOnExit()
    {
        Play(level => { Difficulty(GameFile.DifficultyLevel.Medium); Event(); });
        EventController scare = Find<EventController>();
        PlayerController player = Find<PlayerController>();
        Animator animator = scare.GetComponent<Animator>();
        // With the event left at its start position, x = 3 is beyond its DistanceToScare of 2, and
        // x = 1 below is within it.
        player.transform.position = new Vector3(3, 0, 0);
        Message(scare, "OnTriggerStay", PlayerCollider());
        Assert.False(player.Scared);

        player.transform.position = new Vector3(1, 0, 0);
        Message(scare, "OnTriggerStay", PlayerCollider());
        // The second stay comes during the running scare. The values below must not stack: Medium
        // gives a ScareLevel of 0.1 and an InterestMultiplier of 1.2 only once.
        Message(scare, "OnTriggerStay", PlayerCollider());
        Assert.True(animator.GetBool("Run") && scare.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.1f, player.ScareLevel, 4);
        Assert.Equal(1.2f, player.InterestMultiplier, 4);

        // Running 1.1 seconds outlasts the scare, so Scared clears and the multiplier falls back
        // to 1.
        Host.Run(1.1f);
        Assert.False(player.Scared);
        Assert.Equal(1, player.InterestMultiplier);
        // A stay after the scare is still inside the event's interval. ScareLevel stays at 0.1
        // instead of rising.
        Message(scare, "OnTriggerStay", PlayerCollider());
        Assert.Equal(0.1f, player.ScareLevel, 4);
        Message(scare, "OnTriggerExit", PlayerCollider());
        Assert.False(animator.GetBool("Run"));
        // A Life of 100 means an event never hurts the player; only monsters do.
        Assert.Equal(100, player.Life);
    }

    [Theory]
    [InlineData(GameFile.DifficultyLevel.Easy, 45, false)]
    [InlineData(GameFile.DifficultyLevel.Medium, 45, true)]
    [InlineData(GameFile.DifficultyLevel.Medium, 65, false)]
    [InlineData(GameFile.DifficultyLevel.Hard, 65, true)]
    public void AnEventsChanceIsScaledByDifficulty(GameFile.DifficultyLevel difficulty, int roll, bool scares)
    {
        // With PercentRun at 60, the cases bound each difficulty's cut-off for the same base
        // chance. A roll of 45 scares on Medium but not on Easy, and a roll of 65 scares on Hard
        // but not on Medium.
        Play(level => { Difficulty(difficulty); Event(e => e.Properties.PercentRun = 60); });
        // Searches for the first seed in 0–9999 whose first Range(1, 100) draw equals the wanted
        // roll. Range excludes 100, so rolls run from 1 to 99. First throws
        // InvalidOperationException if no seed fits. Reseeding below then makes the event's draw
        // give this roll, provided it is the first draw after the reseed.
        int seed = Enumerable.Range(0, 10000).First(s => { Random.InitState(s); return Random.Range(1, 100) == roll; });
        Find<PlayerController>().transform.position = Vector3.zero;

        Random.InitState(seed);
        Message(Find<EventController>(), "OnTriggerStay", PlayerCollider());

        Assert.Equal(scares, Find<PlayerController>().Scared);
    }

    [Fact]
    public void OneShotEventsAnimateOncePerVisitAndWindowsPickOneOfFour()
    {
        Play(level =>
        {
            Difficulty(GameFile.DifficultyLevel.Medium);
            Event(e => e.LoopAnim = false);
            // The second event is a window that is not reusable. Its animation triggers are
            // checked against Run1–Run4 instead of Run.
            Event(e => { e.LoopAnim = false; e.IsWindow = true; e.Properties.Reusable = false; });
        });
        Find<PlayerController>().transform.position = Vector3.zero;
        // Per event: a stay, a 1.1-second wait, a stay in the same visit, an exit, then a stay in
        // a new visit. Two triggers from these four stays mean each visit animates once.
        foreach (EventController scare in FindAll<EventController>())
        {
            Message(scare, "OnTriggerStay", PlayerCollider());
            Host.Run(1.1f);
            Message(scare, "OnTriggerStay", PlayerCollider());
            Message(scare, "OnTriggerExit", PlayerCollider());
            Message(scare, "OnTriggerStay", PlayerCollider());
        }
        EventController[] events = FindAll<EventController>();

        Assert.Equal(new[] { "Run", "Run" }, events[0].GetComponent<Animator>().Triggers);
        Assert.Equal(2, events[1].GetComponent<Animator>().Triggers.Count);
        Assert.All(events[1].GetComponent<Animator>().Triggers, t => Assert.Contains(t, new[] { "Run1", "Run2", "Run3", "Run4" }));
    }

    [Fact]
    public void FloorEventsPickASoundAndTheTvFlickersUntilTheScareEnds()
    {
        AudioClip[] sounds = { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
        Texture[] channels = { new Texture(), new Texture() };
        Play(level =>
        {
            Difficulty(GameFile.DifficultyLevel.Medium);
            // A floor event is expected to play one of its Sounds and to set no animator trigger
            // at all.
            Event(e => { e.IsFloor = true; e.Sounds = sounds; });
            Event(e =>
            {
                e.IsTV = true;
                e.TVRender = Add<MeshRenderer>("Screen");
                e.TVLight1 = Add<Light>("Light1");
                e.TVLight2 = Add<Light>("Light2");
                e.Textures = channels;
            });
        });
        Find<PlayerController>().transform.position = Vector3.zero;
        EventController[] events = FindAll<EventController>();
        foreach (EventController scare in events) Message(scare, "OnTriggerStay", PlayerCollider());

        Assert.Contains(events[0].GetComponent<AudioSource>().clip, sounds);
        Assert.True(events[0].GetComponent<AudioSource>().isPlaying);
        Assert.Empty(events[0].GetComponent<Animator>().Triggers);
        // The second light is at 7 right after the scare starts. The first light is checked frame
        // by frame in the loop below.
        Assert.Equal(7, events[1].TVLight2.intensity);
        HashSet<Texture> seen = new HashSet<Texture>();
        // In 50 frames the screen must show each of the two channel textures at least once, while
        // the first light stays between 1 and 15. Frames with no texture are not counted.
        for (int i = 0; i < 50; i++)
        {
            Host.Frame();
            seen.Add(events[1].TVRender.material.mainTexture);
            Assert.InRange(events[1].TVLight1.intensity, 1, 15);
        }
        Assert.Equal(channels.Length, seen.Count(t => t != null));

        Message(events[1], "OnTriggerExit", PlayerCollider());
        // 0.3 seconds after the exit, the flicker has stopped and the first light is dark.
        Host.Run(0.3f);
        Assert.Equal(0, events[1].TVLight1.intensity);
    }

    [Theory]
    [InlineData(GameFile.DifficultyLevel.Easy, 15)]
    [InlineData(GameFile.DifficultyLevel.Medium, 25)]
    [InlineData(GameFile.DifficultyLevel.Hard, 31.25f)]
    public void AMonsterChasesScaresOncePerIntervalThenWalksHome(GameFile.DifficultyLevel difficulty, float fear)
    {
        Play(level => { Difficulty(difficulty); SpawnMonster(level); });
        MonsterController monster = Find<MonsterController>();
        PlayerController player = Find<PlayerController>();
        Animator animator = monster.GetComponent<Animator>();
        AudioSource audio = monster.GetComponent<AudioSource>();
        NavMeshAgent agent = monster.GetComponent<NavMeshAgent>();

        // On entering, the monster walks with its walking sound and heads for the player's current
        // position.
        Message(monster, "OnTriggerEnter", PlayerCollider());
        Assert.True(animator.GetBool("Walk") && audio.isPlaying && audio.clip == monster.WalkingSound);
        Assert.Equal(player.transform.position, agent.destination);
        // The player moves after the chase starts. The distance check below expects the monster
        // 1–1.8 units from the new spot, so the monster must follow the player, not its first
        // destination.
        player.transform.position = new Vector3(0, 0, 2);
        Host.Run(3);
        Assert.True(monster.Scaring && agent.isStopped);
        Assert.InRange(Vector3.Distance(monster.transform.position, player.transform.position), 1, 1.8f);

        Message(monster, "OnTriggerStay", PlayerCollider());
        // Two stays within one interval cost the player the difficulty's fear only once. On Medium
        // that leaves a Life of 100 − 25 = 75.
        Message(monster, "OnTriggerStay", PlayerCollider());
        Assert.Equal(100 - fear, player.Life);
        Assert.True(animator.GetBool("Scare") && audio.clip == monster.FrighteningSound);
        Assert.Same(monster.OutlineMaterial, monster.MonsterRenderer.material);
        Host.Run(1.1f);
        // After 1.1 seconds a new interval begins, so one more stay takes a second hit. On Medium
        // Life falls to 50.
        Message(monster, "OnTriggerStay", PlayerCollider());
        Assert.Equal(100 - 2 * fear, player.Life);

        Message(monster, "OnTriggerExit", PlayerCollider());
        Assert.False(animator.GetBool("Scare") || monster.Scaring);
        Assert.Same(monster.DefaultMaterial, monster.MonsterRenderer.material);
        Host.Run(1);
        // Entering and leaving again at once gives no new chase. After 4 seconds the monster is
        // back within 1.8 units of RespawnPoint, idle, silent and stopped.
        Message(monster, "OnTriggerEnter", PlayerCollider());
        Message(monster, "OnTriggerExit", PlayerCollider());
        Host.Run(4);
        Assert.InRange(Vector3.Distance(monster.transform.position, monster.RespawnPoint), 0, 1.8f);
        Assert.False(animator.GetBool("Walk") || audio.isPlaying);
        Assert.True(agent.isStopped);
    }

    [Fact]
    public void AMonsterGoesToAnItemWithoutScaringButOnlyWhileActive()
    {
        Play(SpawnMonster);
        MonsterController monster = Find<MonsterController>();
        Collider item = Make("Ball", null, "Item").AddComponent<SphereCollider>();
        item.transform.position = new Vector3(5, 0, 5);
        // While inactive, the monster ignores the player entirely: no walk and no sound.
        monster.MonsterActive = false;
        Message(monster, "OnTriggerEnter", PlayerCollider());
        Message(monster, "OnTriggerExit", PlayerCollider());
        Assert.False(monster.GetComponent<Animator>().GetBool("Walk") || monster.GetComponent<AudioSource>().isPlaying);

        monster.MonsterActive = true;
        // An Item collider draws the monster to it. The test expects it to arrive within 3 seconds
        // without scaring and then stop walking, with the player's Life untouched.
        Message(monster, "OnTriggerEnter", item);
        Host.Run(3);

        Assert.InRange(Vector3.Distance(monster.transform.position, item.transform.position), 0, 1.8f);
        Assert.False(monster.Scaring || monster.GetComponent<Animator>().GetBool("Walk"));
        Assert.Equal(100, Find<PlayerController>().Life);
    }

    [Fact]
    public void ThePlayerShowsFearThatFadesAndRaisesMonsterInterestForAWhile()
    {
        Play(SpawnMonster);
        PlayerController player = Find<PlayerController>();
        SphereCollider range = Find<MonsterController>().GetComponent<SphereCollider>();

        // Interest of 1.5 for 1 second widens the sight radius from 4 to 4 × 1.5 = 6 after one
        // frame. It is back to 4 once 1.1 seconds have passed.
        player.ModifyInterestMonster(1.5f, 1);
        // A scare of 150 reads as a ScareLevel of 1. It still holds after 1.1 seconds and is gone
        // after 10.1 seconds in all.
        player.Scare(150, false, 0);
        Host.Frame();
        Assert.Equal(6, range.radius);
        Assert.True(player.Scared);
        Assert.Equal(1, player.ScareLevel, 2);
        Host.Run(1.1f);
        Assert.Equal(4, range.radius);
        Host.Run(9);
        Assert.False(player.Scared);
    }

    [Fact]
    public void ABallDarkensIsRelitByHitsAndIsRemovedAfterItsCountOrLifetime()
    {
        // No Play here: the balls report to a bare player through its Balls slots.
        PlayerController player = Add<PlayerController>("Player");
        GameObject prefab = Prefab("Ball", "Item", typeof(BallLighter));
        prefab.GetComponent<BallLighter>().MaxCounter = 3;
        prefab.GetComponent<BallLighter>().MaxLifeTime = 10;
        // Each Instantiate clones the prefab. Changing the second ball afterwards (100 hits, 2
        // seconds) leaves the first with 3 hits and 10 seconds.
        BallLighter[] balls = { Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<BallLighter>(),
            Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<BallLighter>() };
        balls[1].MaxCounter = 100;
        balls[1].MaxLifeTime = 2;
        for (byte i = 0; i < 2; i++) { balls[i].Index = i; player.Balls[i] = balls[i]; }
        Light light = balls[0].GetComponent<Light>();

        // The light is still on at 0.3 seconds and out at 0.4 seconds.
        Host.Run(0.3f);
        Assert.NotEqual(0, light.range);
        Host.Run(0.1f);
        Assert.Equal(0, light.range);
        for (int i = 0; i < 2; i++)
        {
            // Two hits relight the ball to a range of 8 each time. Two passes make four hits,
            // which reaches the first ball's MaxCounter of 3.
            Message(balls[0], "OnCollisionEnter", null);
            Message(balls[0], "OnCollisionEnter", null);
            Assert.Equal(8, light.range);
            Host.Run(0.6f);
        }

        Assert.True(balls[0] == null && player.Balls[0] == null);
        Assert.False(balls[1] == null || player.Balls[1] == null);
        // The second ball outlives its 2-second lifetime here: 0.3 + 0.1 + 0.6 + 0.6 = 1.6
        // seconds, plus 0.5 makes 2.1.
        Host.Run(0.5f);
        Assert.True(balls[1] == null && player.Balls[1] == null);
    }

    [Fact]
    public void AnItemLightsTheFireplaceAndUncoversTheSecretWall()
    {
        GameStatus game = Boot();
        // The fourth size of 2 matches the two-entry UnlockedSecretsWalls asserted at the end.
        // Index 1 marks the second entry.
        Sizes(game, 0, 0, 0, 2);
        FireplaceController fire = Add<FireplaceController>("Fireplace");
        fire.Index = 1;
        fire.ColliderHide = Add<BoxCollider>();
        fire.Warfog = Make("Fog");
        fire.LlightFire = Add<Light>("Fire");
        fire.Ffire = Add<ParticleSystem>("Flames");
        fire.LlightFire.gameObject.SetActive(false);
        fire.Ffire.gameObject.SetActive(false);
        Host.Frame();

        // A Player-tagged collider does nothing: the fog stays on. Only the Item below lights the
        // fire.
        Message(fire, "OnTriggerEnter", Make("Player", null, "Player").AddComponent<BoxCollider>());
        Assert.True(fire.Warfog.activeSelf);
        Message(fire, "OnTriggerEnter", Make("Ball", null, "Item").AddComponent<BoxCollider>());

        Assert.True(fire.LlightFire.gameObject.activeSelf && fire.Ffire.gameObject.activeSelf);
        Assert.False(fire.Warfog.activeSelf || fire.ColliderHide.enabled);
        Assert.Equal(new[] { false, true }, game.File.UnlockedSecretsWalls);
    }

    [Fact]
    public void APlayerBehindAWallMakesItSeeThrough()
    {
        HideController hide = Add<HideController>("Wall");
        hide.Alpha = 0.3f;
        hide.ObjectToHide = Add<MeshRenderer>("Wall body");
        hide.ObjectToHide.material.color = new Color(0.5f, 0.4f, 0.3f);

        // An Item-tagged collider leaves the wall opaque.
        Message(hide, "OnTriggerEnter", Make("Ball", null, "Item").AddComponent<BoxCollider>());
        Assert.Equal(1, hide.ObjectToHide.material.color.a);
        Collider player = Make("Player", null, "Player").AddComponent<BoxCollider>();
        Message(hide, "OnTriggerEnter", player);
        // Color has no equality of its own here, so Assert.Equal compares all four floats exactly.
        // The colour part must come through unchanged and only alpha becomes 0.3.
        Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 0.3f), hide.ObjectToHide.material.color);
        Message(hide, "OnTriggerExit", player);
        Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 1), hide.ObjectToHide.material.color);
    }

    [Fact]
    public void ALampDimsByHalfForEachEntryAndComesBackOnExit()
    {
        LampCollider lamp = Add<LampCollider>("Lamp");
        Light light = lamp.gameObject.AddComponent<Light>();
        light.intensity = 2;
        Host.Frame();
        Collider player = Make("Player", null, "Player").AddComponent<BoxCollider>();

        // Each entry halves the current intensity: 2 → 1 → 0.5. An exit restores the starting 2,
        // not a single doubling to 1.
        Message(lamp, "OnTriggerEnter", player);
        Assert.Equal(1, light.intensity);
        Message(lamp, "OnTriggerEnter", player);
        Assert.Equal(0.5f, light.intensity);
        Message(lamp, "OnTriggerExit", player);
        Assert.Equal(2, light.intensity);
    }
}
