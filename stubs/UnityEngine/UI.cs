// Stand-in for the Unity engine's UI and scene loading, which can't be had here: UI parts are
// plain fields with no drawing behind them, and a scene is built by the host's builder that was
// registered under its number. Only the members that the game and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The build's scenes, by number: each builds its scene's objects.
        public static readonly List<Action> scenes = new List<Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
