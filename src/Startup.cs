/*
 * Keeps its object across scene loads, makes DOTween tweens ignore time scale, caps the frame rate
 * at 60 and logs whether NoAds was bought.
 */
using DG.Tweening;
using UnityEngine;

public class Startup : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        DOTween.Init();
        DOTween.defaultTimeScaleIndependent = true;
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        
        Debug.Log("Startup!  has noads product: " + Dependencies.Get<Persistent>().SavedData.HasProduct(ProductId.NoAds));
    }
}
