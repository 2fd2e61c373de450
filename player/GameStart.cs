// What the engine does when it opens the game: the boot scene's objects, then the "Game" scene's
// (again whenever the game loads that scene). Scenes are not written; their objects are made here,
// from prefabs under data/Prefabs where they carry serialized fields.
using System.Reflection;
using ResumePlease;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class GameStart
{
    public static Assembly Game => typeof(GameManagerBhv).Assembly;

    public static void Boot(string dataPath, string savePath)
    {
        EngineHost.Start(Game, dataPath, savePath);
        Object.Instantiate(AssetReader.Load<GameObject>("Prefabs/GameAudioManager"));
        new GameObject("GameManager").AddComponent<GameManagerBhv>();
        GameScene();
        SceneManager.sceneLoaded += (scene, _) =>
        {
            if (scene.name == "Game") GameScene();
        };
        EngineHost.SceneStarted(Game);
    }

    private static void GameScene()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Object.Instantiate(AssetReader.Load<GameObject>("Prefabs/CursorManager"));
        new GameObject("StartInitiator").AddComponent<StartInitiator>();
    }
}
