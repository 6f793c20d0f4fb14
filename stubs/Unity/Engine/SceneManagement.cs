// Stand-in for UnityEngine.SceneManagement: one active scene holding every live GameObject.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name => "Scene";
        public string path => "Assets/Scene.unity";
        public bool isDirty { get; internal set; }
        /// <summary>
        /// Always true here, unlike Unity, where a default Scene is invalid.
        /// </summary>
        public bool IsValid() => true;
        public GameObject[] GetRootGameObjects() => GameObject.All.Where(g => g.transform.parent == null).ToArray();
    }

    public static partial class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
