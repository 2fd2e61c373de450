// What the engine does when it opens the game: the boot scene's objects, then the "Game" scene's
// and those of every scene the game loads. Scenes are not written: a scene's root objects are one
// prefab, data/Prefabs/Scenes/<scene name>.json, made when the scene loads; the build order of
// the scenes follows LevelEnum.
using System;
using System.IO;
using System.Reflection;
using ResumePlease;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public static class GameStart
{
    public static Assembly Game => typeof(GameManagerBhv).Assembly;

    public static void Boot(string dataPath, string savePath)
    {
        EngineHost.Start(Game, dataPath, savePath);
        SceneManager.buildScenes = Enum.GetNames(typeof(LevelEnum));
        Object.Instantiate(AssetReader.Load<GameObject>("Prefabs/GameAudioManager"));
        new GameObject("GameManager").AddComponent<GameManagerBhv>();
        // the boot scene (build index 0): its BootVideoController plays the video, then loads "Game"
        SceneObjects(SceneManager.buildScenes[0]);
        SceneManager.sceneLoaded -= SceneLoaded;
        SceneManager.sceneLoaded += SceneLoaded;
        EngineHost.commands["command"] = CommandConsole.Send;
        EngineHost.SceneStarted(Game);
    }

    private static void SceneLoaded(Scene scene, LoadSceneMode mode) => SceneObjects(scene.name);

    /// <summary>Makes the root objects of the scene, where the data holds them.</summary>
    private static void SceneObjects(string scene)
    {
        if (File.Exists(Path.Combine(Application.dataPath, "Prefabs", "Scenes", scene + ".json")))
            Object.Instantiate(AssetReader.Load<GameObject>("Prefabs/Scenes/" + scene));
    }
}
