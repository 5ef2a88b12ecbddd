using System.Collections;
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public SceneLoader.SceneName Scene;
    /// <summary>
    /// Scaled seconds, so a time scale of 0 keeps the load waiting.
    /// </summary>
    public float LoadDelay = 0.5f;

    IEnumerator Start()
    {
        //cant call load scene from Start in SceneLoader, so need to talk via delay.
        yield return new WaitForSeconds(LoadDelay);
        Dependencies.Get<SceneLoader>().LoadScene(Scene);
    }
}
