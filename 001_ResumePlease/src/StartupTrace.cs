/*
 * Logs elapsed milliseconds at four Unity startup stages to measure launch time, and adds the
 * application version to the splash-stage line. The times count from when the shared stopwatch was
 * created during type initialization, not from process start.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class StartupTrace {
    static readonly Stopwatch Watch = Stopwatch.StartNew();

    // 盡可能前置時機執行（遊戲啟動、Unity Logo 前）
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSplashScreen)]
    static void BeforeSplash() => Debug.Log($"[Startup] BeforeSplashScreen {Watch.ElapsedMilliseconds}ms\n Application version:{Application.version}");

    // 掃描/載入程式集之後（在 Awake 之前）
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    static void AfterAssemblies() => Debug.Log($"[Startup] AfterAssembliesLoaded {Watch.ElapsedMilliseconds}ms");

    // 場景載入前（第一個場景）
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void BeforeScene() => Debug.Log($"[Startup] BeforeSceneLoad {Watch.ElapsedMilliseconds}ms");

    // 場景已載入（第一個場景）
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void AfterScene() => Debug.Log($"[Startup] AfterSceneLoad {Watch.ElapsedMilliseconds}ms");
}
