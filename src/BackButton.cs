using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Escape clicks this button while ListenToKey is set.
/// </summary>
[RequireComponent(typeof(Button))]
public class BackButton : MonoBehaviour
{
    public bool ListenToKey = true;

    void Update()
    {
        if (ListenToKey && Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<Button>().onClick.Invoke();
        }
    }
}
