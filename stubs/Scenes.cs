// Plain stand-in for the Unity engine, which can't be had here: scene loading and TextMeshPro labels.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action[] scenes;

        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.scene.Clear();
            PlayerLoop.timers.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
