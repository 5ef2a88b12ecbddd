/*
 * Drives the main menu: its buttons open sub-panels, restart the level, open a store page or
 * social UI, or hide the menu. Awake keeps only the non-null, active buttons and hooks each to
 * OnButton. HideBtns animates the buttons and HideObjects in or out and sets btnsEnabled, which
 * OnButton checks, so clicks are ignored while the buttons are hidden. Opening a sub-panel hides
 * the buttons, and Update shows them again once that panel object is gone, whether Escape closed
 * it or the panel destroyed itself. While the menu is enabled, the music player's low-pass filter
 * is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using fenladex.gui;

public class Menu : MonoBehaviour {

    [Header("Button refs")]
    public Button LevelSelectBtn;
    public Button RandomLevelsBtn;
    public Button RestartBtn;
    public Button AchievementsBtn;
    public Button SettingsBtn;
    public Button MoreGamesBtn;
    public Button AboutBtn;
    public Button SocialBtn;
    public Button BackBtn;

    [Header("Panels")]
    public GameObject LevelSelectionPanelPrefab;
    public GameObject RandomLevelsPanelPrefab;
    public GameObject AboutPanelPrefab;
    public GameObject AchievementsPanelPrefab;

    [Header("Other")]
    public List<Anim> HideObjects;
    public Sprite GooglePlayServicesSprite;

    List<Button> menuBtns;
    /// <summary>
    /// Set when a sub-panel opens, so Update can notice it was destroyed elsewhere and bring the
    /// buttons back.
    /// </summary>
    bool subPanelWasOpen;
    GameObject subPanel;
    bool btnsEnabled;
    bool allowBackBtn;

	void Awake () {
        btnsEnabled = true;
        // WaitForSeconds in HideMenu uses scaled time and would never finish at a time scale of 0.
        Time.timeScale = 1;
        menuBtns = new List<Button>() { LevelSelectBtn, SettingsBtn, AchievementsBtn, MoreGamesBtn, AboutBtn, SocialBtn, BackBtn, RestartBtn, RandomLevelsBtn };
        // Deactivated before the filter below runs, so SocialBtn is dropped from menuBtns and
        // never gets a listener.
        SocialBtn.gameObject.SetActive(false);
        // Iterating backwards lets RemoveAt run without skipping the element after a removed one.
        for (int i = menuBtns.Count - 1; i >= 0; i--) {
            Button btn = menuBtns[i];
            if (btn == null || !btn.gameObject.activeSelf) {
                menuBtns.RemoveAt(i);
            } else {
                // btn is declared inside the loop body, so each lambda captures its own button.
                btn.onClick.AddListener(() => OnButton(btn));
            }
        }
    }
	
	void Start () {
	}

    void OnEnable() {
        HideBtns(false);
        Dependencies.Get<MusicPlayer>().LowPassFilter = true;
    }

    void OnDisable() {
        Dependencies.Get<MusicPlayer>().LowPassFilter = false;
    }

    void OnButton(Button btn) {
        if (!btnsEnabled) return;
        if (btn == LevelSelectBtn) {
            OpenSubPanel(LevelSelectionPanelPrefab);
        } else if (btn == RandomLevelsBtn) {
            Persistent pers = Dependencies.Get<Persistent>();
            // Random levels open once LevelCompleteCount reaches 9; below that, a localized
            // message is queued instead.
            if (pers.LevelCompleteCount < 9) {
                Dependencies.Get<GenericDialogManager>().AddMessage(Localization.Get("random_levels_unlock_at", 10));
            } else {
                OpenSubPanel(RandomLevelsPanelPrefab);
            }
        } else if (btn == AboutBtn) {
            OpenSubPanel(AboutPanelPrefab);
        } else if (btn == RestartBtn) {
            Dependencies.Get<Game>().ReplayLevel();
            StartCoroutine(HideMenu());
        } else if (btn == AchievementsBtn) {
            OpenSubPanel(AchievementsPanelPrefab);
        } else if (btn == MoreGamesBtn) {
            string url = "http://games.example";
            if (Application.platform == RuntimePlatform.Android) {
                url = "http://play.google.com/store/search?q=pub:Example Studio";
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                url = "http://appstore.com/examplestudio";
            }
            Application.OpenURL(url);
        } else if (btn == SocialBtn) {
            if (!Social.localUser.authenticated) {
                Dependencies.Get<SocialWrapper>().Authenticate();
            } else {
                Social.ShowAchievementsUI();
            }
        } else if (btn == BackBtn) {
            StartCoroutine(HideMenu());
        }
    }

    public bool AllowBackBtn {
        set {
            allowBackBtn = value;
            // Also shows or hides the button directly, since HideBtns reactivates BackBtn only
            // while allowBackBtn is true.
            BackBtn.gameObject.SetActive(value);
        }
    }

    IEnumerator HideMenu () {
        HideBtns(true);
        // The first wait lets the buttons' out-animation play before the HUD appears, and the
        // second passes before the menu object is deactivated.
        yield return new WaitForSeconds(0.33f);
        Dependencies.Get<Hud>().ShowItems();
        yield return new WaitForSeconds(0.33f);
        gameObject.SetActive(false);
    }

    GameObject OpenSubPanel (GameObject prefab) {
        // Only one sub-panel exists at a time, and a new one is parented under the menu with its
        // local transform kept.
        if (subPanel != null) Destroy(subPanel);
        subPanel = Instantiate(prefab);
        subPanel.transform.SetParent(transform, false);
        subPanelWasOpen = true;
        HideBtns(true);
        return subPanel;
    }

    IEnumerator CloseSubScreen() {
        if (subPanel == null) yield break;
        Anim[] anims = subPanel.GetComponentsInChildren<Anim>();
        int numDone = 0;
        int numWaitingFor = 0;
        foreach (Anim a in anims) {
            // Each Done event bumps the counter, and the loop below waits until every started
            // out-animation has reported; with no Anim components it continues at once.
            a.Done += delegate {
                numDone++;
            };
            numWaitingFor++;
            a.StartAnim(Anim.InOut.Out);
        }

        while (numWaitingFor > numDone) {
            yield return null;
        }
        // Checked again because the panel may have been destroyed during the animation.
        if (subPanel != null) {
            Destroy(subPanel);
        }
        HideBtns(false);
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (subPanel == null) {
                // Escape with no sub-panel quits only when the back button is not allowed;
                // otherwise it does nothing here.
                if (!allowBackBtn) Application.Quit();
            } else {
                StartCoroutine(CloseSubScreen());
            }
        }
        if (subPanelWasOpen && subPanel == null) {
            subPanelWasOpen = false;
            HideBtns(false);
        }
    }

    void HideBtns (bool hide) {
        btnsEnabled = !hide;
        foreach (Button btn in menuBtns) {
            if (btn == null) continue;
            // Buttons are activated even when hiding, so the out-animation has an active object to
            // play on.
            if (btn != BackBtn || allowBackBtn) {
                btn.gameObject.SetActive(true);
            }
            btn.GetComponent<Anim>().StartAnim(hide ? Anim.InOut.Out : Anim.InOut.In);
        }
        foreach (Anim a in HideObjects) {
            a.StartAnim(hide ? Anim.InOut.Out : Anim.InOut.In);
        }
    }
}
