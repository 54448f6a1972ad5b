/*
 * Checks several standalone game components against the shared test host, one test each:
 * achievement unlocking and Steam stat storing, music timing across scene loads, the wheel's
 * clamped motion blur, the post-processing material cache, the test monster's chase-and-return,
 * and the test harness that lights the level, spawns the child and drives it. Each test builds its
 * objects through World's helpers, then advances time with Host.Frame or Host.Run and asserts on
 * the resulting state.
 */
using System;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

public class MiscTests : World
{
    [Fact]
    public void AchievementsUnlockOnceClearAndAreAllSetOrClearedInOneStore()
    {
        string[] all = { "ScareHell", "DarknessCome", "Safe", "Light", "PlayGame", "LikeBat", "DarknessLight", "Checkpoint", "Troublemaker",
            "Coward", "MonsterLover", "RainOfCubes", "Traveler", "FearForAll", "MysteryGirl", "MysteryBoy" };
        // Picks every public method of AchievementController whose only parameter is a bool and
        // invokes it statically; the achievement ID is the method name with an "ACH_" prefix.
        foreach (MethodInfo named in typeof(AchievementController).GetMethods().Where(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(bool) })))
        {
            int stored = SteamUserStats.StoreCount;
            named.Invoke(null, new object[] { true });
            // The second unlock must not store again: after two true calls StoreCount has risen by
            // exactly one.
            named.Invoke(null, new object[] { true });
            Assert.True(AchievementController.CheckAchievement("ACH_" + named.Name));
            Assert.Equal(stored + 1, SteamUserStats.StoreCount);
            named.Invoke(null, new object[] { false });
            Assert.False(AchievementController.CheckAchievement("ACH_" + named.Name));
            // Clearing stores once more, so each such method accounts for two stores.
            Assert.Equal(stored + 2, SteamUserStats.StoreCount);
        }

        AchievementController.GetAll();
        Assert.All(all, id => Assert.True(AchievementController.CheckAchievement("ACH_" + id)));
        AchievementController.ClearAll();
        Assert.All(all, id => Assert.False(AchievementController.CheckAchievement("ACH_" + id)));
        // The expected total counts two stores for each of fifteen single-bool methods plus one
        // each for GetAll and ClearAll.
        Assert.Equal(15 * 2 + 2, SteamUserStats.StoreCount);

        // With Steam marked uninitialized, the two Safe calls are expected to add two stores while
        // ACH_Safe stays unset.
        SteamManager.Initialized = false;
        AchievementController.Safe();
        AchievementController.Safe();
        Assert.False(AchievementController.CheckAchievement("ACH_Safe"));
        Assert.Equal(15 * 2 + 4, SteamUserStats.StoreCount);
    }

    [Fact]
    public void MusicStartsFadesInAndOutStopsAndPlaysAgainAfterATrackEndsAcrossLevels()
    {
        MusicController music = null;
        // The controller is created from the sceneLoaded hook, so it exists only once GroundFloor
        // has loaded; the 60-second clip keeps the track from ending during the fade checks.
        OnScene("GroundFloor", () => { music = Add<MusicController>("MusicController"); music.GetComponent<AudioSource>().clip = new AudioClip { length = 60 }; });
        SceneManager.LoadScene("GroundFloor");
        Host.Frame();
        AudioSource audio = music.Audio;
        Assert.True(audio.ignoreListenerVolume);

        // Nothing plays at 4.8 seconds, but playback has started by 8.2 seconds, at a volume near
        // 0.2.
        Host.Run(4.8f);
        Assert.False(audio.isPlaying);
        Host.Run(3.4f);
        Assert.True(audio.isPlaying);
        Assert.InRange(audio.volume, 0.18f, 0.22f);
        float volume = audio.volume;
        music.Mode = MusicController.MusicMode.Pause;
        // Pausing fades out: halfway through, volume is near half, and by 3.4 seconds playback has
        // stopped with the volume restored for the next start.
        Host.Run(1.6f);
        Assert.InRange(audio.volume, volume * 0.4f, volume * 0.6f);
        Host.Run(1.8f);
        Assert.False(audio.isPlaying);
        Assert.Equal(volume, audio.volume);

        music.Mode = MusicController.MusicMode.Play;
        // Stop right after Play must take effect at once, with no fade.
        music.Mode = MusicController.MusicMode.Stop;
        Assert.False(audio.isPlaying);

        SceneManager.LoadScene("FirstFloor");
        Host.Frame();
        // Unity's overloaded == makes this fail if the controller was destroyed, so it proves the
        // music object survives the scene change.
        Assert.True(music != null);
        audio.clip = new AudioClip { length = 1 };
        music.Mode = MusicController.MusicMode.Play;
        // With a 1-second clip the track ends and stays silent at 1.1 and 2.6 seconds, then is
        // playing again by 6.1 seconds.
        Host.Run(1.1f);
        Assert.False(audio.isPlaying);
        Host.Run(1.5f);
        Assert.False(audio.isPlaying);
        Host.Run(3.5f);
        Assert.True(audio.isPlaying);

        music.Mode = MusicController.MusicMode.Stop;
        SceneManager.LoadScene("MainMenuHUD");
        Host.Frame();
        // A second controller made in the menu scene is the one destroyed after the next load,
        // while the first survives.
        MusicController menuMusic = Add<MusicController>("MusicController");
        Host.Frame();
        SceneManager.LoadScene("Attic");
        Host.Frame();
        Assert.True(menuMusic == null && music != null);
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndItsBlurIsClamped()
    {
        ExampleWheelController wheel = Add<ExampleWheelController>("Wheel");
        wheel.gameObject.AddComponent<Rigidbody>();
        wheel.acceleration = 100;
        wheel.motionVectorRenderer = Add<MeshRenderer>("Blur");
        int motion = Shader.PropertyToID("_MotionAmount");

        Host.Keys.Add(KeyCode.UpArrow);
        Host.Frame();
        // One frame of the up arrow gives a motion amount of 0.02, compared to four decimal
        // places.
        Assert.Equal(0.02f, wheel.motionVectorRenderer.material.GetFloat(motion), 4);
        Host.Run(1);
        // Holding the key for a second saturates the value at 0.25, and three seconds of the down
        // arrow reach the clamp of -0.25.
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
        Host.Keys.Clear();
        Host.Keys.Add(KeyCode.DownArrow);
        Host.Run(3);
        Assert.Equal(-0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));

        // The last frame has no assertion; it passes only if the wheel's update throws nothing
        // once its blur renderer is destroyed.
        UnityEngine.Object.Destroy(wheel.motionVectorRenderer.gameObject);
        Host.Frame();
    }

    [Fact]
    public void MaterialsAreMadeOncePerShaderAndDestroyedTogether()
    {
        Host.Shaders.Add("Hidden/Post FX/Bloom");
        MaterialFactory factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        // A second request for the same shader name returns the cached material rather than a new
        // one.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // The material name drops the "Hidden/Post FX/" prefix and adds "PostFX - ".
        Assert.Equal(("PostFX - Bloom", HideFlags.DontSave), (bloom.name, bloom.hideFlags));
        Assert.Same(Shader.Find("Hidden/Post FX/Bloom"), bloom.shader);
        // An unregistered shader name throws ArgumentException, and the same name works once the
        // host knows the shader.
        Assert.Throws<ArgumentException>(() => factory.Get("Uber"));
        Host.Shaders.Add("Uber");
        Assert.Equal("PostFX - Uber", factory.Get("Uber").name);

        factory.Dispose();
        // Dispose destroys the cached materials, so the old reference compares equal to null and a
        // later Get builds a new one.
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void TheTestMonsterGoesWhereThePlayerEnteredAndHomeWhenItLeaves()
    {
        TestMonsterFind monster = Add<TestMonsterFind>("Monster");
        monster.gameObject.AddComponent<NavMeshAgent>();
        Collider player = Make("Player", null, "Player").AddComponent<CapsuleCollider>();
        player.transform.position = new Vector3(5, 0, 0);
        Host.Frame();

        monster.gameObject.SendMessage("OnTriggerEnter", player);
        // Moving the player after the trigger shows the monster heads for the entry point at x 5,
        // not the player's current position.
        player.transform.position = new Vector3(9, 0, 0);
        Host.Run(0.5f);
        Host.Log.Clear();
        Host.Run(0.5f);
        // No log lines appear between 0.5 and 1 second, but by 2 seconds the monster has arrived
        // and "Scare" has been logged.
        Assert.Empty(Host.Log);
        Host.Run(1);
        Assert.Equal(new Vector3(5, 0, 0), monster.transform.position);
        Assert.Contains("Scare", Host.Log);

        monster.gameObject.SendMessage("OnTriggerExit", player);
        Host.Run(2);
        // After the trigger exit the monster returns to the origin.
        Assert.Equal(Vector3.zero, monster.transform.position);
    }

    [Fact]
    public void TheTestHarnessLightsOpensSpawnsAndMovesTheChildWithMonstersFollowing()
    {
        // The level manager is disabled so it does not spawn players of its own alongside the test
        // script's.
        Add<LevelManager>("Level").enabled = false;
        DoorController door = Add<DoorController>("Door");
        door.DoorCollider = Add<BoxCollider>("Door", door.transform);
        door.BarrierCollider = Add<BoxCollider>("Barrier", door.transform);
        CameraController camera = Add<CameraController>("Camera");
        camera.gameObject.AddComponent<PostProcessingBehaviour>();
        TestScript test = Add<TestScript>("Test");
        test.Mode = GameFile.PlayMode.Boy;
        test.GirlPrefab = Prefab("Girl", "Player", typeof(Rigidbody));
        test.BoyPrefab = Prefab("Boy", "Player", typeof(Rigidbody));
        test.MonstersPrefabs = Enumerable.Range(0, 10).Select(i => Prefab("Monster" + i, "Untagged", typeof(NavMeshAgent))).ToArray();
        test.PlayerPos = Point(0);
        test.MonstersPos = new[] { Point(20), Point(30), Point(40) };
        // Only Monster1 and Monster3 are set, so just two agents spawn, from the first and tenth
        // prefabs at the first and third positions; the position at x 30 goes unused.
        test.Monster1 = TestScript.Monsters.Scream;
        test.Monster3 = TestScript.Monsters.Doll;
        test.Speed = 3;
        test.RotationSpeed = 1;

        Host.Frame();
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        Assert.False(door.Locked);
        Rigidbody child = Find<Rigidbody>();
        Assert.Equal("Boy(Clone)", child.name);
        // Rounding x absorbs small float differences in the spawn positions.
        Assert.Equal(new[] { ("Monster0(Clone)", 20f), ("Monster9(Clone)", 40f) }, FindAll<NavMeshAgent>().Select(m => (m.name, (float)Math.Round(m.transform.position.x))));

        Host.Axes["Vertical"] = 1;
        Host.Axes["Horizontal"] = -1;
        // With forward and left input at speed 3 for 1.5 seconds, the child is expected at x -3
        // and z 3 within one decimal.
        Host.Run(1.5f);
        Assert.Equal(-3, child.transform.position.x, 1);
        Assert.Equal(3, child.transform.position.z, 1);
        // Every monster's destination tracks the child's current position.
        Assert.All(FindAll<NavMeshAgent>(), m => Assert.Equal(child.transform.position, m.destination));
        Assert.Equal(child.transform.position + camera.transform.TransformDirection(camera.OffsetLook), camera.transform.position);
        // The child's rotation matches looking along (-1, 0, 1), the direction of the combined
        // input.
        Assert.Equal(Quaternion.LookRotation(new Vector3(-1, 0, 1)).y, child.transform.rotation.y, 4);
    }
}
