// Replacement for UnityUtils.Singleton<T> (outside code that can't be had here): Awake makes this
// component the instance.
using UnityEngine;

namespace UnityUtils
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        public static T Instance { get; private set; }

        protected virtual void Awake() => Instance = this as T;
    }
}
