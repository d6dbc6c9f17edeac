// Replacement for the Eflatun.SceneReference package (outside code that can't be had here): a
// reference made from a scene's name; BuildIndex is its index in the build's scene list.
using UnityEngine.SceneManagement;

namespace Eflatun.SceneReference
{
    public class SceneReference
    {
        public SceneReference(string name) => Name = name;

        public string Name { get; }

        /// <summary>-1 where the scene is not in the build.</summary>
        public int BuildIndex => SceneManager.IndexOf(Name);
    }
}
