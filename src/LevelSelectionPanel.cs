/*
 * Builds the grid of campaign level buttons each time the panel is enabled. It lays them out in
 * three columns and unlocks each level only if the level before it has a saved result. Draw clears
 * the old entries, waits a frame, then spawns one prefab per level over several frames and wires
 * each unlocked button to StartLevel. StartLevel calls ShowAd, and in the callback passed to
 * Always it builds the chosen level, shows the HUD, hides the menu and destroys this panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using fenladex;

public class LevelSelectionPanel : MonoBehaviour {

    public Transform LevelListContainer;
    public GameObject LevelEntryPrefab;
    float layoutSize;

    public float RowHeight = 35;
    public float ColumnWidth = 130;

    void OnEnable() {
        StartCoroutine(Draw());
    }

    void Cleanup () {
        for (int i = LevelListContainer.childCount - 1; i >= 0; i--) {
            Destroy(LevelListContainer.GetChild(i).gameObject);
        }
    }

    IEnumerator Draw () {
        Cleanup();
        // Destroy takes effect at the end of the frame, so waiting one frame lets the old children
        // go before new ones are added.
        yield return null;
        LevelManager levelMan = Dependencies.Get<LevelManager>();
        Persistent pers = Dependencies.Get<Persistent>();
        SavedData sd = pers.SavedData;

        bool unlocked = true;
        int index = 0;
        // layoutSize is the grid height for three columns, a third of LevelCount rows, and half of
        // it is the top row's y so the grid is centred. With 9 levels and RowHeight 35, layoutSize
        // is about 104.9 and the first row sits at y ≈ 52.4.
        layoutSize = levelMan.LevelCount * RowHeight * 0.333f;
        int columns = 3;
        for (int i = 0; i < levelMan.LevelCount; i++) {
            LevelInfo level = levelMan.GetLevelInfo(i);
            GameObject go = Instantiate(LevelEntryPrefab);
            go.transform.SetParent(LevelListContainer, false);
            // Column x is -ColumnWidth, 0 or +ColumnWidth. For example, index 4 is column 1, row
            // 1: x = 0 and y = -35 + layoutSize / 2.
            go.transform.localPosition = new Vector3((index % columns) * ColumnWidth - ColumnWidth, - (index / columns) * RowHeight + layoutSize * 0.5f, 0);
            LevelButton lb = go.GetComponent<LevelButton>();
            LevelResult result = sd.GetResult(level.Id, false);
            lb.SetData(index, (index+1).AddZero(), result, unlocked);
            fenladex.gui.Anim anim = go.GetComponent<fenladex.gui.Anim>();
            anim.DelayOut = index * 0.02f;
            if (unlocked) {
                // Copied into a per-iteration local so each listener captures its own level index
                // rather than a shared variable.
                int levelIndex = level.LevelIndex;
                lb.GetComponent<Button>().onClick.AddListener(delegate { StartLevel(levelIndex); });
            }
            index++;
            // The next level is unlocked only when this one has a saved result, while the first
            // level is always unlocked.
            unlocked = result != null;
            // Two frames per entry spread instantiation over time.
            yield return null;
            yield return null;
        }
    }

    void StartLevel (int levelIndex) {
        Dependencies.Get<InterstitialHelper>().ShowAd().Always(delegate() {
            Game game = Dependencies.Get<Game>();
            game.RandomLevel = false;
            game.BuildLevel(levelIndex); //start selected level, 0-based index
            Dependencies.Get<Hud>().ShowItems();
            GetComponentInParent<Menu>().gameObject.SetActive(false);
            Destroy(gameObject); //remove this gui
        });
    }
}
