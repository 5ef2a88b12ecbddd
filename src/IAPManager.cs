using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Handles low level IAP stuff. Just including it all in one class to make it easier to create the prefab from scratch when setting up for new project.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public GameObject BuyBtn;
    public GameObject RestoreBtn;

    void Awake()
    {
        Dependencies.Set(this);
    }

    void Start()
    {
        // Only Android shows the buttons at startup; elsewhere a placeholder calls
        // ShowBtnsAndInitStore.
        if (Application.platform == RuntimePlatform.Android)
        {
            ShowBtnsAndInitStore();
        }
    }

    public void ShowBtnsAndInitStore()
    {
        BuyBtn.SetActive(true);
        // Restore is only offered on iOS.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            RestoreBtn.SetActive(true);
        }
    }

    public void PurchaseSuccess(Product product)
    {
        Debug.Log("-- PurchaseSuccess: " + product.definition.id);
        
        var data = Dependencies.Get<Persistent>();
        // sanity check
        if (!data.SavedData.HasProduct(ProductId.NoAds))
        {
            data.SavedData.AddIAPProduct(ProductId.NoAds);
            data.Save();
            Dependencies.Get<GenericDialogManager>().AddMessage(Localization.Get("purchase_success"));
        }
    }

    public void PurchaseFail(Product product, PurchaseFailureReason fail)
    {
        Dependencies.Get<GenericDialogManager>().AddMessage("Purchase failed: " + fail);
    }
}
