// Stand-in for the Unity engine: a scene loads by running its registered builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public static class SceneManager
{
    public static Dictionary<string, Action> builders = new();

    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
        // Immediate here; Unity loads next frame.
        Array.ForEach(Object.scene.ToArray(), Object.DestroyNow);
        builders[sceneName]();
        foreach (var g in Object.scene.ToArray())
            if (g.activeInHierarchy) g.Send("OnEnable");
    }
}
