// A plain stand-in for the Unity engine: the UI components and the scene manager, with only the
// members that the game's scripts, the example and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Its image is the Image on the same object.</summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by code that the host registers under their names.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>The scene is loaded at the end of the frame, in place of the objects there.</summary>
        public static void LoadSceneAsync(string name)
        {
            if (scenes.ContainsKey(name))
                pending = name;
            else
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            var build = scenes[pending];
            pending = null;
            foreach (var go in GameObject.all.ToArray())
                Object.Destroy(go);
            Object.DestroyPending();
            Engine.loading = true;
            try
            {
                build();
            }
            finally
            {
                Engine.loading = false;
            }
            Engine.Wake();
        }
    }
}
