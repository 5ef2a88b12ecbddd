/*
 * Builds the achievement list once at start. For a fixed order of six achievement types, it looks
 * up each type's configuration in the achievement manager and instantiates one entry prefab per
 * configuration found. It stacks those entries downward inside the container. Each entry gets a
 * localized title and description, a progress label and staggered scale-in/out delays so the
 * entries animate in sequence. Types with no matching configuration are skipped without leaving a
 * gap.
 */
using UnityEngine;
using UnityEngine.UI;

using Achievements;

public class AchievementsPanel : MonoBehaviour {
    public Color UnachievedColor;
    public GameObject EntryPrefab;
    public RectTransform EntriesContainer;

    private void Start() {
        // The order of this array is the on-screen order, top to bottom.
        AchievementType[] types = new AchievementType[] {
            AchievementType.FirstSteps,
            AchievementType.GoingPlaces,
            AchievementType.MissionAccomplished,
            AchievementType.WellDone,
            AchievementType.GreatDone,
            AchievementType.Perfect
        };

        AchievementsManager manager = Dependencies.Get<AchievementsManager>();

        const float PrefabHeight = 90f;
        // The first entry sits 2.5 entry heights above the container's anchor (90 * 2.5 = 225),
        // and each created entry is 90 lower, so six entries land at 225, 135, 45, -45, -135 and
        // -225.
        const float InitOffset = PrefabHeight * 2.5f;

        float scaleOffset = 0f;
        float offset = InitOffset;

        for (int j = 0; j < types.Length; j++) {
            AchievementType type = types[j];

            // Linear search for the first configuration whose Id matches; it stays null when none
            // does.
            AchievementData currentData = null;
            for (int i = 0; i < manager.AchievementConf.Count; i++) {
                if (manager.AchievementConf[i].Id == type) {
                    currentData = manager.AchievementConf[i];
                    break;
                }
            }

            if (currentData == null) {
                continue;
            }

            var entry = Instantiate(EntryPrefab);
            RectTransform rectTransform = entry.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout instead of its world position, so the
            // anchored position set next is relative to the container.
            rectTransform.SetParent(EntriesContainer, false);
            rectTransform.anchoredPosition = new Vector3(scaleOffset, offset);

            rectTransform.Find("Title").GetComponent<Text>().text = Localization.Get(currentData.TextKey + "_title");
            rectTransform.Find("Description").GetComponent<Text>().text = Localization.Get(currentData.TextKey + "_descr");

            GameObject progressText = entry.transform.Find("Progress").gameObject;
            // Three cases: achieved and not repeatable shows DONE; achieved and repeatable shows
            // the count (3 gives "3x"); not achieved shows the progress percentage and tints the
            // entry background.
            if (currentData.Achived > 0 && !currentData.Repeatable) {
                progressText.GetComponent<Text>().text = "DONE";
                progressText.GetComponent<Text>().color = Color.green;
            }
            else if (currentData.Achived > 0 && currentData.Repeatable) {
                progressText.GetComponent<Text>().text = currentData.Achived + "x";
                progressText.GetComponent<Text>().color = Color.green;
            } else {
                // "P0" gives a whole percentage, e.g. 0.456 gives 46 with a percent sign; the
                // Replace strips the space some cultures put before the sign.
                progressText.GetComponent<Text>().text = currentData.Progress.ToString("P0").Replace(" ", string.Empty);
                entry.GetComponent<Image>().color = UnachievedColor;
            }

            var animator = entry.GetComponent<ScaleInOut>();

            // Entry j waits 0.3 + 0.1 * j seconds to scale in, e.g. the fourth entry (j = 3) waits
            // 0.6 s; exit delays grow by 0.05 s per entry.
            animator.Delay = 0.3f + j * 0.1f;
            animator.DelayOut = j * 0.05f;

            // Only entries actually created reach this step, because skipped types leave the loop
            // body early through continue.
            offset -= PrefabHeight;
        }
    }
}
