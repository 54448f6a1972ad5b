/*
 * Provides the base class and helpers that every test builds on. The constructor resets the shared
 * Host and points the working directory and persistentDataPath at a fresh temp folder. Dispose
 * resets again and deletes that folder. Static helpers create game objects, points and prefabs,
 * and register scene hooks through SceneManager.sceneLoaded, which Boot, LevelScene and Play chain
 * together to load the main menu, a level and its HUD. Parallel test runs are disabled because
 * Host is shared static state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test, with its own working and data folder.</summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// Each test instance gets its own directory, so files saved by one test never reach the next.
    /// </summary>
    protected readonly string Folder = Directory.CreateTempSubdirectory().FullName;

    protected World()
    {
        Host.Reset();
        Directory.SetCurrentDirectory(Folder);
        Application.persistentDataPath = Folder;
    }

    public void Dispose()
    {
        Host.Reset();
        // The working directory moves off the folder before the recursive delete, since deleting
        // the current directory can fail.
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(Folder, true);
    }

    protected static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        // SetParent with null leaves the object at the scene root.
        go.transform.SetParent(parent);
        return go;
    }

    protected static T Add<T>(string name = "Object", Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    protected static Transform Point(float x, float z = 0)
    {
        Transform point = Make("Point").transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }

    /// <summary>
    /// The "as" casts yield null when nothing of that type exists.
    /// </summary>
    protected static T Find<T>() where T : Object { return Object.FindObjectOfType(typeof(T)) as T; }
    protected static T[] FindAll<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)) as T[]; }

    protected static void OnScene(string scene, Action build)
    {
        // The handler is never unsubscribed, so it runs on every later load of a scene with that
        // name.
        SceneManager.sceneLoaded += (loaded, mode) => { if (loaded.name == scene) build(); };
    }

    /// <summary>Starts the game in its first scene.</summary>
    protected static GameStatus Boot(string language = "EN")
    {
        // The hook must be registered before LoadScene so the menu is built as the scene loads;
        // one frame then lets GameStatus appear.
        OnScene("MainMenuHUD", () => MainMenuScene.Build(language));
        SceneManager.LoadScene("MainMenuHUD");
        Host.Frame();
        return Find<GameStatus>();
    }

    /// <summary>A page of texts.</summary>
    protected static GameObject Texts(Transform parent, int count, bool active = true)
    {
        GameObject page = Make("Page", parent);
        for (int i = 0; i < count; i++) Add<Text>("Text", page.transform);
        // Texts are added while the page is active and only then is it deactivated, so hidden
        // pages still hold all their children.
        page.SetActive(active);
        return page;
    }

    protected static GameObject Prefab(string name, string tag, params Type[] components)
    {
        GameObject go = Make(name, null, tag);
        foreach (Type type in components) go.AddComponent(type);
        return Host.Prefab(go);
    }

    /// <summary>A level scene as the editor holds it (manager, child prefabs, camera, cutscene, stairs),
    /// completed by <paramref name="setup"/>.</summary>
    protected static void LevelScene(string scene, Action<LevelManager> setup)
    {
        OnScene(scene, () =>
        {
            LevelManager level = Add<LevelManager>("LevelManager");
            // Enum.Parse throws unless the scene name is a member of GameStatus.Locations.
            level.CurrentLocation = Enum.Parse<GameStatus.Locations>(scene);
            level.StartPosition = Point(0);
            // Girl and boy share one prefab, so either play mode spawns the same player.
            level.GirlPrefab = level.BoyPrefab = Prefab("Girl", "Player", typeof(PlayerController), typeof(Rigidbody), typeof(CapsuleCollider));
            CameraController camera = Add<CameraController>("Camera");
            camera.gameObject.AddComponent<PostProcessingBehaviour>();
            camera.MainProfile = new PostProcessingProfile();
            camera.ScareProfile = new PostProcessingProfile();
            Add<CutsceneController>("Cutscene").DoorAnimator = Add<Animator>("Door");
            Add<StairsController>("Stairs");
            // Setup runs last so it can override any of these defaults.
            setup?.Invoke(level);
        });
    }

    /// <summary>Boots, then plays a level scene with its HUD scene.</summary>
    protected static GameStatus Play(Action<LevelManager> setup = null, string scene = "GroundFloor")
    {
        GameStatus game = Boot();
        // The HUD hook carries a six-text pause menu and a three-text kill screen, both hidden.
        OnScene("HUD", () =>
        {
            HUDController hud = Add<HUDController>("HUD");
            hud.PauseMenu = Texts(hud.transform, 6, false);
            hud.KillScreen = Texts(hud.transform, 3, false);
        });
        LevelScene(scene, setup);
        SceneManager.LoadScene(scene);
        // A tenth of a second lets the level and its HUD start before the test continues.
        Host.Run(0.1f);
        return game;
    }

    /// <summary>Sizes the save file's arrays, as the first scene's GameStatus sets them.</summary>
    protected static void Sizes(GameStatus game, byte rooms, byte doors, byte pieces = 0, byte walls = 0)
    {
        game.NumberRooms = rooms;
        game.NumberDoors = doors;
        game.NumberPiecesPaper = pieces;
        game.NumberSecretsWalls = walls;
        // The counts must be set before ResetGameFile, which sizes the save file's arrays from
        // them.
        game.ResetGameFile();
    }

    /// <summary>
    /// This throws if no PlayerController exists or it has no collider.
    /// </summary>
    protected static Collider PlayerCollider() { return Find<PlayerController>().GetComponent<Collider>(); }
}
