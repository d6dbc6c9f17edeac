/*
 * Briefly enables a second camera set to the main camera's position, rotation, field of view and
 * clip planes, then shows the RenderedImage panel, and can start an async single-mode scene load.
 * When that load reports through SceneLoader.OnSceneLoaded, it can hide the panel after a set
 * delay. Relies on the SceneLoader singleton for loading and for the loaded callback.
 */
using Ibis.UI;
using Eflatun.SceneReference;
using NaughtyAttributes;
using System;
using UnityEngine;

namespace Ibis.Scenes
{
    public class ScreenRenderer : MonoBehaviour
    {
        public static ScreenRenderer _Instance;

        public Camera RenderCam;        
        public TweenPanel RenderedImage;

        public bool HideImageOnSceneLoaded;
        [ShowIf(nameof(HideImageOnSceneLoaded))] public float HideImageDelay;

        void Awake()
        {
            if (_Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                _Instance = this;
            }
        }

        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Starts with the camera off and the panel hidden at once, so nothing is shown before a
        /// capture.
        /// </summary>
        void Initialize()
        {
            RenderCam.gameObject.SetActive(false);
            RenderedImage.HideInstant();
        }

        [Button]
        public void CaptureImage() => CaptureImage(null);

        /// <summary>
        /// Steps run in order: listen for the load, match and enable the camera, then in nested
        /// Delay.Seconds callbacks (0.1, then Time.deltaTime) disable the camera, show the panel,
        /// and start the load. With a null scene it only captures and shows the panel.
        /// </summary>
        public void CaptureImage(SceneReference scene)
        {
            if (scene != null)
            {
                // Subscribed before the load starts, so the callback is in place when the load
                // reports. OnSceneLoaded removes it again.
                SceneLoader._Instance.OnSceneLoaded.AddListener(OnSceneLoaded);
            }

            SetCameraParameters(Camera.main);

            RenderCam.gameObject.SetActive(true);

            Delay.Seconds(0.1f, () =>
            {
                RenderCam.gameObject.SetActive(false);

                Delay.Seconds(Time.deltaTime, () =>
                {
                    RenderedImage.ShowInstant();

                    if(scene != null)
                    {
                        SceneLoader._Instance.LoadSceneAsync(scene, UnityEngine.SceneManagement.LoadSceneMode.Single);
                    }
                });
            });
        }

        /// <summary>
        /// Copies only the pose, field of view and clip planes; no other camera setting is taken
        /// from the source.
        /// </summary>
        void SetCameraParameters(Camera source)
        {
            RenderCam.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);

            RenderCam.fieldOfView = source.fieldOfView;
            RenderCam.nearClipPlane = source.nearClipPlane;
            RenderCam.farClipPlane = source.farClipPlane;
        }

        [Button]
        public void HideImage() => RenderedImage.Hide();

        /// <summary>
        /// Unsubscribes first, so each capture reacts to one load only.
        /// </summary>
        public void OnSceneLoaded(string scene)
        {
            SceneLoader._Instance.OnSceneLoaded.RemoveListener(OnSceneLoaded);

            if (HideImageOnSceneLoaded)
            {
                Delay.Seconds(HideImageDelay, () => HideImage());
            }
        }
    }
}
