/*
 * Loads scenes by name behind a loading screen. One coroutine animates the screen in, loads the
 * scene, forces a garbage collection, animates the screen out and destroys it. isLoading rejects a
 * second load with a message until the first finishes. The instance registers in Dependencies at
 * Awake.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public enum SceneName
    {
        Game,
        None
    }

    private LoadingScreen loadingScreen;
    private bool isLoading;

    void Awake()
    {
        Dependencies.Set(this);
    }

    public void ReloadScene()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        LoadScene(sceneName);
    }

    public void LoadScene(SceneName sceneId, bool showLoadingBg = true)
    {
        LoadScene(sceneId.ToString(), showLoadingBg);
    }

    public void LoadScene(string sceneId, bool showLoadingBg = true)
    {
        StartCoroutine(LoadSceneDo(sceneId, showLoadingBg));
    }

    private void ShowLoadingScreen()
    {
        loadingScreen = Dependencies.Get<GenericDialogManager>().OpenLoadingScreen();
    }

    public void HideLoadingScreen()
    {
        if (loadingScreen != null)
        {
            Destroy(loadingScreen.gameObject);
        }
    }

    IEnumerator LoadSceneDo(string sceneId, bool showLoadingBg)
    {
        // A rejected request leaves the running load untouched.
        if (isLoading)
        {
            Dependencies.Get<GenericDialogManager>().AddMessage("LoadScene is already in progress");
            yield break;
        }

        isLoading = true;

        // A screen that is already open is reused rather than opening a second one.
        if (loadingScreen == null)
        {
            ShowLoadingScreen();
        }

        if(!showLoadingBg)
        {
            loadingScreen.EnableBackground = false;
        }

        var prom = loadingScreen.AnimIn();

        yield return new WaitUntil(() => { return prom.IsResolved; });

        yield return null;
        yield return null;

        // The loading screen object must survive this scene change, because AnimOut and Destroy
        // use it afterwards.
        SceneManager.LoadScene(sceneId);

        GC.Collect();

        yield return null;
        yield return null;

        prom = loadingScreen.AnimOut();

        yield return new WaitUntil(() => { return prom.IsResolved; });

        Destroy(loadingScreen.gameObject);

        isLoading = false;
    }
}
