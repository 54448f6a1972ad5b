/*
 * Tests level loading and in-game behaviour through the World helpers. Most tests pass Play a
 * callback that sets up the LevelManager, GameStatus and scene objects. They then advance
 * simulated time with Host.Run or Host.Frame and assert on what the level built or changed. The
 * helpers below build monster prefabs and spawn entries, so a test can describe each spawn by key
 * path, room and x position. Some tests seed UnityEngine.Random or set joystick names before
 * running, so the order of setup, seeding and running matters.
 */
using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class LevelTests : World
{
    /// <summary>
    /// The prefab carries a MonsterController, so each spawned monster can be found with
    /// FindAll&lt;MonsterController&gt; and its position, activity and index read.
    /// </summary>
    static GameObject Monster() { return Prefab("Monster", "Untagged", typeof(MonsterController)); }

    static void SpawnMonsters(LevelManager level, params MonsterSpawn[] spawns)
    {
        // Ten prefabs cover every index from 0 to 9 that the difficulty test can draw, including
        // the Hard range 7 to 9 and draws from all prefabs.
        level.MonstersPrefabs = Enumerable.Range(0, 10).Select(i => Monster()).ToArray();
        level.MonstersSpawns = spawns;
    }

    /// <summary>
    /// The x coordinate lets assertions tell monsters apart by position. Monsters with room -1 are
    /// expected to be active from the start, unlike those given a room that is still locked.
    /// </summary>
    static MonsterSpawn Spawn(byte path, sbyte room, float x) { return new MonsterSpawn { Path = path, RoomIndex = room, Point = Point(x) }; }

    [Fact]
    public void ALevelIsSetUpFromTheSaveFile()
    {
        // These are filled inside the setup callback and read after Play returns.
        GameObject[] covers = null;
        Transform bluePoint = null, piecePoint = null;
        GameStatus game = Play(level =>
        {
            GameStatus status = Find<GameStatus>();
            bluePoint = Point(5);
            piecePoint = Point(6);
            // Key path 2 decides which spawns below take effect, so path-1 monsters and keys with
            // only a path-1 point are left out.
            status.MyKeyPath = 2;
            Sizes(status, 3, 2, 2);
            status.File.Difficulty = GameFile.DifficultyLevel.Medium;
            status.File.UserSettings.Brightness = 0.5f;
            status.File.UnlockedRooms[1] = true;
            status.File.OpenedDoors[1] = true;
            status.File.CollectedKeys[(int)KeySpawn.Keys.Red] = true;
            status.File.CollectedPiecesPaper[0] = true;
            covers = new[] { Make("Cover0"), Make("Cover1") };
            level.Rooms = new[] { new RoomInfo { Index = 0, CoverBox = covers[0] }, new RoomInfo { Index = 1, CoverBox = covers[1] } };
            // Trace: x=1 is in room 0, which is locked, so it spawns inactive. x=2 is in room 1,
            // which is unlocked, so it is active. x=3 has room -1 and is active. x=4 is on path 1
            // and does not spawn.
            SpawnMonsters(level, Spawn(2, 0, 1), Spawn(2, 1, 2), Spawn(2, -1, 3), Spawn(1, -1, 4));
            level.KeysPrefabs = Enum.GetNames(typeof(KeySpawn.Keys)).Select(k => Prefab(k, "Item")).ToArray();
            // Red is already collected and Green has only a path-1 point, so Blue at bluePoint is
            // the only key expected.
            level.KeysSpawns = new[] { new KeySpawn { Key = KeySpawn.Keys.Red, SpawnPointPath2 = Point(7) },
                new KeySpawn { Key = KeySpawn.Keys.Blue, SpawnPointPath2 = bluePoint }, new KeySpawn { Key = KeySpawn.Keys.Green, SpawnPointPath1 = Point(8) } };
            level.PiecePaperPrefab = Prefab("Piece", "Item", typeof(PiecePaperInfo));
            // Piece 0 is marked collected, which leaves piece 1 at piecePoint.
            level.PiecesPapierSpawns = new[] { new PiecePaperSpawn { PieceIndex = 0, SpawnPointPath2 = Point(9) }, new PiecePaperSpawn { PieceIndex = 1, SpawnPointPath2 = piecePoint } };
            // Door 1 is opened in the file and door 0 is not, so only door 0 should end up locked.
            foreach (byte index in new byte[] { 0, 1 })
            {
                DoorController door = Add<DoorController>("Door");
                door.Index = index;
                door.RoomIndex1 = 2;
                door.DoorCollider = Add<BoxCollider>("Collider", door.transform);
            }
        }, "Attic");

        // Brightness 0.5 from the save maps to the midpoint between the darkest and lightest
        // ambient colours.
        Assert.Equal(Color.Lerp(game.DarknestBrightness, game.LightnestBrightness, 0.5f), RenderSettings.ambientLight);
        Assert.True(SteamUserStats.GetAchievement("ACH_RainOfCubes", out bool rain) && rain);
        Assert.Equal(Vector3.zero, Find<PlayerController>().transform.position);
        // There are three monsters, not four, because the path-1 spawn is skipped. Only x=1 is
        // inactive, because room 0 is still locked.
        Assert.Equal(new[] { (1f, false), (2f, true), (3f, true) }, FindAll<MonsterController>().Select(m => (m.transform.position.x, m.MonsterActive)));
        // Paper pieces share the Item tag, so they are filtered out to leave only the spawned
        // keys.
        Assert.Equal(new[] { ("Blue(Clone)", bluePoint.position) }, FindAll<Transform>().Where(t => t.tag == "Item" && t.name != "Piece(Clone)").Select(t => (t.name, t.position)));
        PiecePaperInfo piece = Find<PiecePaperInfo>();
        Assert.Equal((1, piecePoint.position), (piece.PieceIndex, piece.transform.position));
        Assert.Single(FindAll<PiecePaperInfo>());
        // Room 1 is unlocked, so its cover is hidden while the cover of room 0 stays.
        Assert.Equal(new[] { true, false }, covers.Select(c => c.activeSelf));
        Assert.Equal(new[] { true, false }, FindAll<DoorController>().Select(d => d.Locked));
        Assert.False(Cursor.visible);
        Assert.True(game.CountGameTime);
    }

    [Theory]
    [InlineData(GameFile.DifficultyLevel.Easy, 0, 2)]
    [InlineData(GameFile.DifficultyLevel.Medium, 3, 6)]
    [InlineData(GameFile.DifficultyLevel.Hard, 7, 9)]
    public void MonstersComeFromTheDifficultysRangeNotTwiceInARowOrAQuarterFromAll(GameFile.DifficultyLevel difficulty, int min, int max)
    {
        // The draws of four spawns: a roll of 1-99, then an index from the range, or from 0-9 after a roll up to 25.
        Func<int, bool, int[]> draws = (seed, lastFromAll) =>
        {
            // Reseeding makes the sequence repeatable, so the same seed set later in the level
            // setup gives the spawner these same values, as long as it draws in the order modelled
            // here.
            Random.InitState(seed);
            // Random.Range with ints excludes the upper bound: Range(1, 100) yields 1 to 99, and
            // Range(min, max + 1) yields min to max inclusive.
            return new[] { Random.Range(1, 100), Random.Range(min, max + 1), Random.Range(1, 100), Random.Range(min, max + 1),
                Random.Range(1, 100), Random.Range(0, 10), Random.Range(1, 100), lastFromAll ? Random.Range(0, 10) : Random.Range(min, max + 1) };
        };
        Func<int, bool> outside = index => index < min || index > max;
        // This searches for a seed that covers every rule. The first two rolls are above 25, so
        // both draw from the range, and they draw the same index. d[1] is below max, so the bumped
        // index d[1]+1 stays in range (Medium 3–6 rules out d[1]=6). The third roll is at most 25
        // and draws d[5] from 0–9, outside the range. The fourth roll is above 25 and draws a
        // range index different from the previous monster, and a draw from all prefabs would have
        // landed outside the range, so the roll visibly decided.
        int chosen = Enumerable.Range(0, 100000).First(s => { int[] d = draws(s, false); return d[0] > 25 && d[2] > 25 && d[1] == d[3] && d[1] < max
            && d[4] <= 25 && outside(d[5]) && d[6] > 25 && d[7] != d[1] + 1 && outside(draws(s, true)[7]); });
        // Recomputing with the chosen seed gives the values the spawner is expected to consume.
        int[] drawn = draws(chosen, false);

        Play(level =>
        {
            GameStatus game = Find<GameStatus>();
            game.File.Difficulty = difficulty;
            // All four spawns use the file's own key path and room -1, so all of them appear and
            // only their drawn indices differ.
            SpawnMonsters(level, Spawn(game.File.KeyPath, -1, 1), Spawn(game.File.KeyPath, -1, 2), Spawn(game.File.KeyPath, -1, 3), Spawn(game.File.KeyPath, -1, 4));
            Random.InitState(chosen);
        });

        // Expected in spawn order: the first index, the repeated index bumped by one, the index
        // drawn from all prefabs, then a fresh range index.
        Assert.Equal(new[] { drawn[1], drawn[1] + 1, drawn[5], drawn[7] }, FindAll<MonsterController>().Select(m => (int)m.MonsterIndex));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void KeysAndPiecesSpawnAtTheKeyPathsPoint(sbyte path)
    {
        Play(level =>
        {
            GameStatus game = Find<GameStatus>();
            game.MyKeyPath = path;
            Sizes(game, 0, 0, 1);
            // Point i sits at x=i, so the x of a spawned key or piece names the path whose point
            // was used.
            Transform[] p = Enumerable.Range(1, 6).Select(i => Point(i)).ToArray();
            level.KeysPrefabs = new[] { Prefab("Red", "Item") };
            level.KeysSpawns = new[] { new KeySpawn { SpawnPointPath1 = p[0], SpawnPointPath2 = p[1], SpawnPointPath3 = p[2], SpawnPointPath4 = p[3], SpawnPointPath5 = p[4], SpawnPointPath6 = p[5] } };
            level.PiecePaperPrefab = Prefab("Piece", "Item", typeof(PiecePaperInfo));
            level.PiecesPapierSpawns = new[] { new PiecePaperSpawn { SpawnPointPath1 = p[0], SpawnPointPath2 = p[1], SpawnPointPath3 = p[2], SpawnPointPath4 = p[3], SpawnPointPath5 = p[4], SpawnPointPath6 = p[5] } };
        });

        // Path 7 has no matching spawn-point field, so nothing spawns and both lists must be
        // empty.
        float[] expected = path <= 6 ? new float[] { path } : new float[0];
        Assert.Equal(expected, FindAll<Transform>().Where(t => t.name == "Red(Clone)").Select(t => t.position.x));
        Assert.Equal(expected, FindAll<PiecePaperInfo>().Select(t => t.transform.position.x));
    }

    [Fact]
    public void ActiveStairsTakeThePlayerToTheOtherEndInTheNextSceneWithItsHud()
    {
        GameStatus game = Play(level =>
        {
            StairsController stairs = Find<StairsController>();
            // These stairs lead up to FirstFloor, and their id 1 must match the stairs there.
            stairs.LocalIDStairs = 1;
            stairs.StairsUp = true;
            stairs.Location = GameStatus.Locations.FirstFloor;
        });
        Transform up = null;
        // Sets up the FirstFloor scene for when the stairs load it.
        LevelScene("FirstFloor", level =>
        {
            StairsController stairs = Find<StairsController>();
            stairs.LocalIDStairs = 1;
            stairs.SpawnPointUp = up = Point(4);
            stairs.SpawnPointDown = Point(-4);
            // A second stairs with id 2 checks that the destination is chosen by matching id.
            Add<StairsController>("Other").LocalIDStairs = 2;
        });
        HUDController firstHud = game.HUD;

        // Inactive stairs must ignore the player, so the scene stays GroundFloor even after time
        // runs.
        Find<StairsController>().ActiveStairs(false);
        Find<StairsController>().gameObject.SendMessage("OnTriggerEnter", PlayerCollider());
        Host.Run(0.1f);
        Assert.Equal("GroundFloor", SceneManager.GetActiveScene().name);

        Find<StairsController>().ActiveStairs(true);
        Find<StairsController>().gameObject.SendMessage("OnTriggerEnter", PlayerCollider());
        Host.Run(0.1f);

        Assert.Equal("FirstFloor", SceneManager.GetActiveScene().name);
        Assert.Equal((sbyte)1, game.EntranceID);
        // Arriving upward places the player at the up point of the matching stairs.
        Assert.Equal(up.position, Find<PlayerController>().transform.position);
        // Unity objects compare equal to null once destroyed. So the first HUD must be gone with
        // the old scene, and GameStatus must point at the new scene's HUD.
        Assert.True(firstHud == null && game.HUD == Find<HUDController>() && game.HUD != null);
        // Arriving through the stairs sets off the door-opening trigger of the cutscene.
        Assert.Contains("Open", Find<CutsceneController>().DoorAnimator.Triggers);
    }

    [Fact]
    public void GameTimeCountsUntilALostJoystickPausesTheGame()
    {
        GameStatus game = Play();
        // A named pad counts as connected, and the empty name set later stands for a lost one.
        Host.JoystickNames = new[] { "Pad" };
        game.File.UserSettings.Input = Settings.InputType.Joystick;
        Host.Run(1);
        Assert.InRange(game.CurrentGameTime, 1, 1.2f);
        Assert.False(game.HUD.PauseMenu.activeSelf);

        Host.JoystickNames = new[] { "" };
        // A short run lets the loss be noticed before the time is sampled. From then on the game
        // time must not advance.
        Host.Run(0.1f);
        float time = game.CurrentGameTime;
        Host.Run(1);

        Assert.Equal(Settings.InputType.Keyboard, game.File.UserSettings.Input);
        Assert.True(game.HUD.PauseMenu.activeSelf);
        Assert.Equal(time, game.CurrentGameTime);
    }

    [Fact]
    public void CutscenesPlayAndEndByThemselvesAndALostJoystickDoesNotPauseThem()
    {
        GameStatus game = Play(level =>
        {
            Animator animator = Find<CutsceneController>().GetComponent<Animator>();
            // The assertions below expect Intro to be over within 1 s, and Outro to be still
            // running at 1.5 s but over by 2.5 s.
            animator.AddState("Intro", 1);
            animator.AddState("Outro", 2);
        });
        CutsceneController cutscene = Find<CutsceneController>();
        Assert.True(cutscene.Run && cutscene.Intro);

        // No pad name is set here, so the input falls back to keyboard, but the cutscene must not
        // be paused.
        game.File.UserSettings.Input = Settings.InputType.Joystick;
        Host.Run(1);
        Assert.False(cutscene.Run);
        Assert.Equal(Settings.InputType.Keyboard, game.File.UserSettings.Input);
        Assert.False(game.HUD.PauseMenu.activeSelf);

        cutscene.Intro = false;
        cutscene.Run = true;
        Host.Run(1.5f);
        Assert.True(cutscene.Run);
        Host.Run(1);
        Assert.False(cutscene.Run);
        Assert.Equal(new[] { "Intro", "Outro" }, cutscene.GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void TheHudRegistersPausesShowsTheKillScreenAndSpeaksTheLanguage()
    {
        GameStatus game = Play();
        HUDController hud = Find<HUDController>();
        // Inactive children are included, so hidden menu pages still yield their texts.
        Func<GameObject, string[]> texts = page => page.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
        PauseMenuSection pause = game.LanguageSettings.PauseMenu;
        string englishKill = game.LanguageSettings.Game.KillInfo;

        Assert.Same(hud, game.HUD);
        Assert.Equal(new[] { pause.BackGame, pause.LoadGame, pause.Options, pause.Extras, pause.MainMenu, pause.ExitGame }, texts(hud.PauseMenu));
        Assert.Equal(new[] { englishKill, game.LanguageSettings.Game.LoadLastSave, game.LanguageSettings.Game.MainMenu }, texts(hud.KillScreen));

        hud.ActivePause();
        hud.ShowKillScreen = true;
        // The pause menu and the kill screen can be shown at the same time.
        Assert.True(hud.PauseMenu.activeSelf && hud.KillScreen.activeSelf);
        // Pausing stops game time by setting the time scale to zero.
        Assert.Equal(0, Time.timeScale);

        // Switching language must rewrite the texts at once, without running a frame.
        game.LanguageSettings.Language = LanguageManager.Languages.Polish;
        Assert.Equal(game.LanguageSettings.Game.KillInfo, texts(hud.KillScreen)[0]);
        Assert.NotEqual(englishKill, texts(hud.KillScreen)[0]);
        Assert.Equal(game.LanguageSettings.PauseMenu.BackGame, texts(hud.PauseMenu)[0]);
    }

    [Fact]
    public void UncoveringARoomWakesItsMonsters()
    {
        GameObject cover = null;
        Play(level =>
        {
            GameStatus game = Find<GameStatus>();
            Sizes(game, 2, 0);
            cover = Make("Cover");
            level.Rooms = new[] { new RoomInfo { Index = 1, CoverBox = cover } };
            SpawnMonsters(level, Spawn(game.File.KeyPath, 1, 1), Spawn(game.File.KeyPath, 0, 2));
        });
        // Room 1 is not unlocked and room 0 has no RoomInfo, so neither monster starts active.
        Assert.All(FindAll<MonsterController>(), m => Assert.False(m.MonsterActive));

        Find<LevelManager>().DisableRoomCover(1);

        Assert.False(cover.activeSelf);
        // Only the room-1 monster wakes, and the room-0 monster stays inactive.
        Assert.Equal(new[] { true, false }, FindAll<MonsterController>().Select(m => m.MonsterActive));
    }

    [Fact]
    public void APlayerWithoutLifeDiesFrozenWithTheKillScreen()
    {
        GameStatus game = Play();
        PlayerController player = Find<PlayerController>();
        game.FreezePlayer = false;

        // Life reads 40 after these two calls. A third scare of 60 would take it to -20, but Life
        // stops at 0, and reaching 0 freezes the player and shows the kill screen and cursor.
        player.Scare(60, false, 0);
        player.Scare(60, true, 0);
        Assert.Equal(40, player.Life);
        Assert.False(game.FreezePlayer || game.HUD.ShowKillScreen || Cursor.visible);

        player.Scare(60, true, 0);
        Assert.Equal(0, player.Life);
        Assert.True(game.FreezePlayer && game.HUD.ShowKillScreen && Cursor.visible);
    }

    [Fact]
    public void TheCameraStartsTheIntroFollowsThePlayerAndShowsItsFear()
    {
        GameStatus game = Play(level =>
        {
            CameraController c = Find<CameraController>();
            // With these ranges, fear maps focus distance from 10 down to 2, chromatic aberration
            // from 0 to 1 and vignette from 0.2 to 0.6.
            c.DepthRange = new Vector2(2, 10);
            c.ChromaticRange = new Vector2(0, 1);
            c.VignetteRange = new Vector2(0.2f, 0.6f);
        });
        CameraController camera = Find<CameraController>();
        PlayerController player = Find<PlayerController>();
        PostProcessingBehaviour post = camera.GetComponent<PostProcessingBehaviour>();
        Assert.True(Find<CutsceneController>().Intro);
        Assert.Equal(new[] { "Intro" }, Find<CutsceneController>().GetComponent<Animator>().Triggers);
        Assert.Equal(new[] { "Intro" }, Find<StairsController>().GetComponent<Animator>().Triggers);
        Assert.Same(camera.MainProfile, post.profile);

        game.File.LampID = 1;
        camera.SetPlayer(player);
        Host.Run(0.1f);
        Vector3 offset = camera.transform.TransformDirection(camera.OffsetLook);
        Assert.Single(FindAll<HUDController>());
        // Once attached, the camera sits at the player position plus its offset turned into world
        // space.
        Assert.Equal(player.transform.position + offset, camera.transform.position);

        player.transform.position = new Vector3(10, 0, 0);
        Vector3 before = camera.transform.position;
        Host.Frame();
        // Each frame moves the camera a SmoothTime fraction of the way towards its target, rather
        // than jumping there.
        Assert.Equal(Vector3.Lerp(before, player.transform.position + offset, camera.SmoothTime), camera.transform.position);

        player.Scare(25, false, 0);
        float fear = player.ScareLevel;
        Host.Frame();
        Assert.Same(camera.ScareProfile, post.profile);
        // Example: fear 0.5 gives focus distance 6, chromatic intensity 0.5 and a red vignette of
        // 0.4.
        Assert.Equal((1 - fear) * 8 + 2, camera.ScareProfile.depthOfField.settings.focusDistance, 4);
        Assert.Equal(fear, camera.ScareProfile.chromaticAberration.settings.intensity, 4);
        Assert.Equal(fear * 0.4f + 0.2f, camera.ScareProfile.vignette.settings.intensity, 4);
        Assert.Equal(Color.red, camera.ScareProfile.vignette.settings.color);
        // After three seconds the scare profile is expected to give way to the main profile again.
        Host.Run(3);
        Assert.Same(camera.MainProfile, post.profile);

        camera.SetGeneralLight(true);
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        camera.SetGeneralLight(false);
        Assert.Equal(Color.black, RenderSettings.ambientLight);
    }
}
