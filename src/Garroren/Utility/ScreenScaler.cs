/*
 * Rescales UI and cameras to a design aspect ratio each time the active scene changes. The first
 * instance becomes the singleton and is the only one that subscribes to the scene event. Scale
 * multiplies every CanvasScaler's reference resolution by a factor derived from the screen and
 * aspectRatio. For a factor above 1, it also enlarges camera size or field of view.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine;
using Garroren.Utility;

namespace Garroren.Utility {

    public class ScreenScaler : MonoBehaviour {
        static ScreenScaler instance;
        /// <summary>
        /// Stored as x and y and divided as x/y in Scale.
        /// </summary>
        public Vector2Int aspectRatio;

        /// <summary>
        /// 씬이 변경 되도 스크린 스케일을 하나의 객체로 유지 시키고 싶을 경우 설정합니다.
        /// </summary>
        public bool isDontDestroy;
        /// <summary>
        /// Canvas Scaler 자동 보정 활성화 여부를 설정합니다.
        /// </summary>
        public bool isScaleCanvas = true;
        /// <summary>
        /// Main Camera 자동 보정 활성화 여부를 설정합니다.
        /// </summary>
        public bool isScaleCamera = true;

		UnityEngine.UI.CanvasScaler[] canvasScaler;
		Camera[] cameras;

        void Awake() {
            // Later copies are destroyed and return before subscribing, so one handler drives
            // scaling.
            if (instance == null) {
                instance = this;
            }
            else {
                if (instance != this) {
                    Destroy(gameObject);
                }
                return;
            }

            if (isDontDestroy) {
                DontDestroyOnLoad(gameObject);
            }

            SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        }

        public static ScreenScaler Instance
        {
            get
            {
                return instance;
            }
        }

        void OnDestroy() {
            SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        }

        void SceneManager_activeSceneChanged(Scene arg0, Scene arg1) {
            // Passes the new scene's name; Scale does not read it.
            Scale(arg1.name);
        }
        public void Scale(string flag) {
			float screenAspect = 1;
			// With aspectRatio (9,16) and a 1080x2340 screen, 2340/1080 is about 2.17 and at least
			// 0.5625, so scaleAspect is about 1.22. With (16,9) and 1920x1080, 0.5625 is below
			// 1.78, so scaleAspect is about 0.32.
			float sizeAspect = (float)aspectRatio.x / aspectRatio.y;
			float scaleAspect = 1;

			screenAspect = (float)Screen.height / Screen.width;
            if (screenAspect >= sizeAspect) {
                scaleAspect = (float)Screen.height / Screen.width * sizeAspect;
            }
            else {
                scaleAspect = (float)Screen.height / Screen.width / sizeAspect;
            }

            if(isScaleCanvas) {
                canvasScaler = FindObjectsOfType<CanvasScaler>();
                if (canvasScaler != null) {
					Vector2 resoultion;
					for (int i = 0; i < canvasScaler.Length; i++) {
						resoultion = canvasScaler[i].referenceResolution;
						// When matchWidthOrHeight is under 0.5, the scaler leans on width. Above 1
						// that widens x, and otherwise it shrinks y; height-leaning scalers get
						// the opposite axis.
						if (scaleAspect > 1) {
							if (canvasScaler[i].matchWidthOrHeight < 0.5f) {
								resoultion.x *= scaleAspect;
							}
							else {
								resoultion.y *= scaleAspect;
							}
						}
						else {
							if (canvasScaler[i].matchWidthOrHeight < 0.5f) {
								resoultion.y *= scaleAspect;
							}
							else {
								resoultion.x *= scaleAspect;
							}
						}
						// The factor is applied to the current value, so a CanvasScaler that
						// exists across several calls is multiplied each time.
						canvasScaler[i].referenceResolution = resoultion;
					}
				}
            }
            if(isScaleCamera) {
                // Cameras change only when scaleAspect exceeds 1. Those tagged "NoScale" or
                // rendering into a texture are left alone.
                if (scaleAspect > 1) {
                    cameras = Camera.allCameras;
                    if (cameras != null) {
                        for (int i = 0; i < cameras.Length; i++) {
                            if (!cameras[i].gameObject.tag.Equals("NoScale") && cameras[i].targetTexture == null) {
                                if (cameras[i].orthographic) {
                                    cameras[i].orthographicSize *= scaleAspect;
                                }
                                else {
                                    cameras[i].fieldOfView *= scaleAspect;
                                }
                            }
                        }
                    }
                }
            }
		}
	}
}
