/*
 * Fills in one entry of a level selection grid: its label, which stars are earned, and whether the
 * button is locked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class LevelButton : MonoBehaviour {

    public Text LevelIndexText;
    public Text LevelNameText;
    public Image[] Stars;
    public Color NoStarColor;

    public bool Unlocked { get; private set; }
    public int LevelIndex { get; private set; }

    void Start () {
    }

    /// <summary>
    /// A result counts only when it exists and MovesMade &gt; 0; otherwise every star image is
    /// hidden. With 3 stars and result.Stars 1, stars 1 and 2 get NoStarColor. A locked entry's
    /// label alpha is multiplied by 0.3, so 1.0 becomes 0.3, and its Button stops accepting clicks.
    /// </summary>
    public void SetData(int levelIndex, string label, LevelResult levelResult, bool unlocked) {
        LevelIndex = levelIndex;
        LevelIndexText.text = label;
        Unlocked = unlocked;
        int numStars = 0;
        if (levelResult != null && levelResult.MovesMade > 0) {
            numStars = levelResult.Stars;
        } else {
            for (int i = 0; i < Stars.Length; i++) {
                Stars[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < Stars.Length; i++) {
            if (i >= numStars) {
                Stars[i].color = NoStarColor;
            }
        }
        if (!unlocked) {
            Color c = LevelIndexText.color;
            c.a *= 0.3f;
            LevelIndexText.color = c;
            GetComponent<Button>().interactable = false;
        }
    }
}
