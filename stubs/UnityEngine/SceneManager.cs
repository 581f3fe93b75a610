// Stand-in for the Unity engine: scene loading, from code that the start registers for each scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public static class SceneManager
{
    // Stands for the built scene files: the start registers the code that builds each scene.
    public static Dictionary<string, Action> builders = new();

    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
        Object.scene.ToList().ForEach(Object.DestroyNow);
        builders[sceneName]();
        foreach (var g in Object.scene.ToList())
            if (g.activeInHierarchy) g.Send("OnEnable");
    }
}
