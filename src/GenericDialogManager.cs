using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows queued messages on its canvas one at a time, each closed by its OK button, and opens the
/// loading screen.
/// </summary>
public class GenericDialogManager : MonoBehaviour
{
    public Canvas Canvas;
    /// <summary>
    /// Holds a child Text named Message and a child Button named OK.
    /// </summary>
    public GameObject MessageBoxPrefab;
    public GameObject LoadingScreenPrefab;

    private readonly Queue<string> messages = new Queue<string>();
    private GameObject messageBox;

    void Awake()
    {
        Dependencies.Set(this);
    }

    public void AddMessage(string message)
    {
        messages.Enqueue(message);
    }

    void Update()
    {
        if (messageBox == null && messages.Count > 0)
        {
            GameObject box = Instantiate(MessageBoxPrefab, Canvas.transform, false);
            box.transform.Find("Message").GetComponent<Text>().text = messages.Dequeue();
            box.transform.Find("OK").GetComponent<Button>().onClick.AddListener(() => Destroy(box));
            messageBox = box;
        }
    }

    public LoadingScreen OpenLoadingScreen()
    {
        return Instantiate(LoadingScreenPrefab, Canvas.transform, false).GetComponent<LoadingScreen>();
    }
}
