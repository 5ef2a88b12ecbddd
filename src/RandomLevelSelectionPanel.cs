/*
 * Shows the day's random levels in a two-column grid, along with today's date and a countdown to
 * local midnight that refreshes every second. Draw derives one seed per slot from
 * RandomLevels.Days, writes it into RandomLevels.LevelSeeds, and labels each button with the seed
 * in hexadecimal. Each slot is unlocked only if the slot before it has a saved result. StartLevel
 * passes the slot index, not the seed, to BuildLevel with RandomLevel set, inside the callback
 * passed to Always after ShowAd.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using fenladex;

public class RandomLevelSelectionPanel : MonoBehaviour {

    public Transform LevelListContainer;
    public GameObject LevelEntryPrefab;
    public Text DateText;
    public Text TimeLeftText;
    float layoutSize;

    public float RowHeight = 35;
    public float ColumnWidth = 130;

    void OnEnable() {
        StartCoroutine(Draw());
        StartCoroutine(DrawTime());
    }

    IEnumerator DrawTime() {
        DateTime now = DateTime.Now;
        // Taking midnight of today from the date parts and adding one day gives the next local
        // midnight.
        DateTime nextDay = new DateTime(now.Year, now.Month, now.Day);
        nextDay = nextDay.AddDays(1);
        while (true) {
            TimeSpan timeLeft = nextDay - DateTime.Now;
            // The target is computed once per enable, so after midnight the countdown holds at
            // zero instead of going negative.
            if (timeLeft.TotalSeconds < 0) timeLeft = new TimeSpan(0);
            // TimeSpan.Hours drops whole days, but timeLeft never exceeds one day here.
            TimeLeftText.text = Localization.Get("new_levels_in", timeLeft.Hours.AddZero() + ":" + timeLeft.Minutes.AddZero() + ":" + timeLeft.Seconds.AddZero());
            yield return new WaitForSeconds(1);
        }
    }
    
    void Cleanup () {
        for (int i = LevelListContainer.childCount - 1; i >= 0; i--) {
            Destroy(LevelListContainer.GetChild(i).gameObject);
        }
    }

    IEnumerator Draw () {
        Cleanup();
        int days = RandomLevels.Days;
        DateText.text = DateTime.Now.ToShortDateString();
        yield return null;
        Persistent pers = Dependencies.Get<Persistent>();
        SavedData sd = pers.SavedData;

        bool unlocked = true;
        int index = 0;
        // Rows are half the seed count for two columns, and layoutSize * 0.5 is the top row's y.
        // With 6 seeds and RowHeight 35, layoutSize is 105 and the first row sits at y = 52.5.
        layoutSize = RandomLevels.LevelSeeds.Length * RowHeight * 0.5f;
        int columns = 2;
        for (int i = 0; i < RandomLevels.LevelSeeds.Length; i++) {
            // Seeds stay distinct across days while there are fewer than 100 slots; for example,
            // day 20000, slot 3 gives 2000003.
            int seed = days * 100 + i;
            RandomLevels.LevelSeeds[i] = seed;
            GameObject go = Instantiate(LevelEntryPrefab);
            go.transform.SetParent(LevelListContainer, false);
            // Even indexes go to x = -ColumnWidth and odd ones to +ColumnWidth, so index 3 is row
            // 1, right column.
            go.transform.localPosition = new Vector3((index % columns == 0 ? -ColumnWidth : ColumnWidth), - (index / columns) * RowHeight + layoutSize * 0.5f, 0);
            // The hexadecimal seed is both the label and the saved-result id, so 2000003 becomes
            // "1E8483".
            string id = seed.ToString("X");
            LevelButton lb = go.GetComponent<LevelButton>();
            LevelResult result = sd.GetResult(id, true);
            lb.SetData(index, id, result, unlocked);
            fenladex.gui.Anim anim = go.GetComponent<fenladex.gui.Anim>();
            anim.DelayOut = index * 0.02f;
            if (unlocked) {
                // Copied into a per-iteration local so each listener keeps its own slot index.
                int levelIndex = index;
                lb.GetComponent<Button>().onClick.AddListener(delegate { StartLevel(levelIndex); });
            }
            index++;
            // Same chain unlock as the campaign list: a slot opens only after the previous one has
            // a result.
            unlocked = result != null;
            yield return null;
            yield return null;
        }
    }

    void StartLevel (int levelIndex) {
        Dependencies.Get<InterstitialHelper>().ShowAd().Always(delegate() {
            Game game = Dependencies.Get<Game>();
            game.RandomLevel = true;
            game.BuildLevel(levelIndex); //start selected level, 0-based index
            Dependencies.Get<Hud>().ShowItems();
            GetComponentInParent<Menu>().gameObject.SetActive(false);
            Destroy(gameObject); //remove this gui
        });
    }
}
