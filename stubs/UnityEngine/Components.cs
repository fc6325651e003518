// Stand-in for the Unity components the game's scripts touch: audio, Animation, colliders,
// Rigidbody, Collision, MeshRenderer, the UI's Text and Image, and SceneManager.
using System;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; 0 plays until stopped.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        float startedAt;

        public bool isPlaying => enabled && playing && (clip.length <= 0 || Time.realtimeSinceStartup - startedAt < clip.length);

        /// <summary>A disabled source does not play, as in Unity.</summary>
        public void Play()
        {
            if (!enabled || !clip)
                return;
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() => playing = false;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip now playing, or null.</summary>
        public string playing { get; private set; }
        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public void Stop() => playing = null;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene active;

        /// <summary>Raised after each load; the host builds the scene's objects on it.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Removes every object that DontDestroyOnLoad does not keep, then loads.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var go in Frames.Objects)
                if (go.transform.parent == null && !go.kept)
                    Frames.Remove(go);
            active = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
