using System;
using UnityEngine;

/// <summary>
/// The host's part, in place of Unity's scene: creates the scene object "GameMainObj" with the
/// components the game expects on it, then runs the engine stand-in's frame loop until "quit".
/// Tests start the game through CreateScene too.
/// </summary>
public static class GameStart
{
    public static GameObject CreateScene()
    {
        GameObject obj = new GameObject("GameMainObj");
        obj.AddComponent<AndroidSDKManager>();
        obj.AddComponent<GameMainObj>();
        return obj;
    }

    public static void Main(string[] args)
    {
        CreateScene();
        EngineLoop.Run(Console.In, Console.Out);
    }
}
