// Stand-in for the Unity package Cinemachine (Unity.Cinemachine): a virtual camera with a
// priority and a lens; nothing is rendered.
using System.Linq;
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public int Priority;
        public LensSettings Lens = new LensSettings { OrthographicSize = 5f };

        /// <summary>Raises this camera above every other.</summary>
        public void Prioritize() => Priority = Engine.All<CinemachineCamera>().Where(c => c != this).Select(c => c.Priority + 1).DefaultIfEmpty(Priority).Max();
    }
}
