/*
 * Loads a scene in the background while a loading page is shown, then lets Unity activate it and
 * runs a callback. The static loadScene overloads instantiate the page and set sceneName and
 * onLoaded. Unity runs Start after Instantiate has returned, and Start begins the LoadScene
 * coroutine, so both fields are set before loading starts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI
{
    public class LoadingPage : MonoBehaviour
    {
        public string sceneName = "Main";

        public Action onLoaded;

        private AsyncOperation asy;
        private Text loadingText;

        private void Awake()
        {
        }

        // Use this for initialization
        private void Start()
        {
            StartCoroutine("LoadScene");
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void SetLoadingPercentage(float value)
        {
        }

        private IEnumerator LoadScene()
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            // While activation is held back, Unity reports progress only up to 0.9, so the loop
            // below ends there rather than at 1.
            op.allowSceneActivation = false;
            while (op.progress < 0.9f)
            {
                SetLoadingPercentage(op.progress * 100);
                yield return new WaitForEndOfFrame();
            }
            SetLoadingPercentage(100);

            yield return new WaitForEndOfFrame();

            op.allowSceneActivation = true;

            // onLoaded runs in this same frame, right after activation is allowed, not once the
            // new scene has finished activating.
            if (onLoaded != null)
            {
                onLoaded();
            }
        }

        public static void loadScene(Transform parent, string scene, Action onLoaded)
        {
            GameObject prefab = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("LoadingPage"));
            prefab.transform.SetParent(parent, false);
            prefab.GetComponent<LoadingPage>().sceneName = scene;
            prefab.GetComponent<LoadingPage>().onLoaded = onLoaded;
        }

        public static void loadScene(string scene, Action onLoaded)
        {
            loadScene(GameObject.FindGameObjectWithTag("ToastUI").transform, scene, onLoaded);
        }

        public static void loadScene(string scene)
        {
            loadScene(GameObject.FindGameObjectWithTag("ToastUI").transform, scene, null);
        }

        public static void loadDuel()
        {
            // Loads the scene named duel and starts the BattleSong background track when the load
            // callback fires.
            LoadingPage.loadScene("duel", () =>
            {
                Audio.AudioManager.Instance.PlayBGAudio("BattleSong");
            });
        }
    }
}
