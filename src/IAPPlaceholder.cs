/*
 * While this placeholder exists, it moves the shared IAP manager to its own position, shows the
 * manager's buttons and plays their in animations. When destroyed, it moves the manager back to
 * the stored position.
 */
using UnityEngine;

/// <summary>
/// Handles the IAP Manager stuff in the MainMenu
/// </summary>
public class IAPPlaceholder : MonoBehaviour
{
    private Vector3 orgPos;
    
    void Start()
    {
        var iapManager = Dependencies.Get<IAPManager>();
        orgPos = iapManager.transform.position;
        iapManager.transform.position = transform.position;
        iapManager.ShowBtnsAndInitStore();

        var anims = iapManager.GetComponentsInChildren<fenladex.gui.Anim>();
        foreach (var anim in anims)
        {
            anim.StartAnim(fenladex.gui.Anim.InOut.In);
        }
    }

    void OnDestroy()
    {
        var iapManager = Dependencies.Get<IAPManager>();
        iapManager.transform.position = orgPos;
    }
}
