// Stand-in for the Unity engine (not the engine): colliders and contacts, sound, animation, lines, sprites,
// the canvas, UI Text and Image, and scene loading; nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        internal virtual float Radius => 0;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }
    public class Collision
    {
        public GameObject gameObject;
    }
    public static class Physics
    {
        /// <summary>
        /// Colliders other than spheres count as points here; Unity tests each collider's actual
        /// shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.Radius).ToArray();
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Stays true until Stop; Unity clears it when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Sprite : Object { }
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static int index;
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { buildIndex = index };
        // Destroys the current scene's objects; whoever builds scenes (example/) hears sceneLoaded.
        public static void LoadScene(int sceneBuildIndex)
        {
            // Loads at once; Unity completes LoadScene in the next frame.
            Engine.Unload();
            index = sceneBuildIndex;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
