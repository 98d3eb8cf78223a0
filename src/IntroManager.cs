/*
 * Drives a loading screen: startLoading hands off to DataManager, and startLoadingScene loads
 * GameScene asynchronously, updating the label and slider each frame, then lets the scene activate
 * once loading reaches its final stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {
    public static IntroManager Instance;

    public Text loadingText;
    public Slider progressBar;

    void Awake() {
        Instance = this;
    }

    void Start() {
    }

    public void startLoading() {
        DataManager.Instance.loadData();
    }

    public void startLoadingScene() {
        LoginManager.Instance.gameIsLoaded = true;
        StartCoroutine(AsynchronousLoad("GameScene"));
    }

    IEnumerator AsynchronousLoad(string scene) {
        yield return null;

        AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
        // With activation held, Unity stops progress at 0.9 until it is released below.
        ao.allowSceneActivation = false;

        while (!ao.isDone) {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            loadingText.text = "Loading Game... " + (progress * 100f).ToString("f0") + "%";
            progressBar.value = progress;

            // Loading completed
            if (ao.progress == 0.9f) {
                progressBar.value = 1f;
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
