/*
 * The in-game HUD. On Awake it registers itself with Dependencies and the Mevent dispatcher, and
 * it unregisters on destroy. Start lowers the top bar on very tall screens, mirrors the game's
 * move counter and wires the menu and lift buttons. On PreLevelBuild it removes any level-complete
 * panel and fills in the best-moves and level number. On LevelComplete it hides the HUD items
 * except the move counters and later creates the level-complete panel. IsMenuOpen counts either
 * the menu or that panel as open.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Hud : MonoBehaviour, IMeventListener<Mevent> {
    public float TallDisplayTopOffset = -30f;
    public bool IsMenuOpen {
        get {
            return Menu.gameObject.activeSelf || lvlCompletePanel != null;
        }
    }
    public Menu Menu;
    public GameObject LevelCompletePanelPrefab;

    public Button MenuBtn;
    public Button LiftCubersBtn;
    public fenladex.gui.Anim[] HideHuds;
    public Text MovesBest;
    public Text Moves;
    public Text LevelIndex;
    public Image CuborLogo;
    public Transform TopContainer;

    private Game game;

    private GameObject lvlCompletePanel;

    private void Awake() {
        Dependencies.Set(this);
        MeventDispatcher<Mevent>.Instance.AddListener(this);
    }

    private void OnDestroy() {
        MeventDispatcher<Mevent>.Instance.RemoveListener(this);
    }

    private void Start() {
        MovesBest.text = string.Empty;
        LevelIndex.text = string.Empty;
        // An aspect below 0.5 means more than twice as tall as wide, e.g. 1080x2400 gives 0.45, so
        // the top container is shifted by TallDisplayTopOffset (negative by default, moving it
        // down).
        float ratio = Screen.width / (float)Screen.height;
        if (ratio < 0.5f) {
            TopContainer.localPosition += Vector3.up * TallDisplayTopOffset;
        }
        game = Dependencies.Get<Game>();
        game.MovesMadeUpdate += (int moves) => {
            Moves.text = moves.ToString();
        };
        MenuBtn.onClick.AddListener(() => {
            OpenMenu(true);
        });
        LiftCubersBtn.onClick.AddListener(() => {
            game.LiftCubers();
        });
    }

    public void OpenMenu(bool allowBackBtn) {
        // Only a menu opened with the back button allowed hides the HUD items; the level-complete
        // panel calls this with false after the items are already hidden, apart from the move
        // counters.
        if (allowBackBtn) {
            ShowItems(false);
        }
        Menu.gameObject.SetActive(true);
        Menu.AllowBackBtn = allowBackBtn;
    }

    public void ShowItems(bool show = true, bool ignoreMovesText = false) {
        foreach (fenladex.gui.Anim item in HideHuds) {
            // With ignoreMovesText, the move counter and best-moves labels are left in their
            // current state.
            if (ignoreMovesText && (
                item.gameObject == Moves.gameObject ||
                item.gameObject == MovesBest.gameObject)) {
                continue;
            }
            item.StartAnim(show ? fenladex.gui.Anim.InOut.In : fenladex.gui.Anim.InOut.Out);
        }
        MenuBtn.GetComponent<BackButton>().ListenToKey = show;
    }

    private IEnumerator LevelComplete(Mevent mevent) {
        ShowItems(false, true);
        // The panel appears only after 0.5 s of scaled time plus the end of a frame.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForEndOfFrame();
        lvlCompletePanel = Instantiate(LevelCompletePanelPrefab, transform, false);
        lvlCompletePanel.GetComponent<LevelCompletePanel>().LevelCompleteMevent = mevent;
    }

    public void OnMevent(Mevent mevent) {
        if (mevent.Type == Mevent.MeventType.PreLevelBuild) {
            // Once destroyed, the field compares equal to null, so IsMenuOpen stops counting the
            // panel.
            if (lvlCompletePanel != null) {
                Destroy(lvlCompletePanel);
            }
            fenladex.LevelInfo levelInfo = game.CurrentLevel;
            LevelResult previousResult = Dependencies.Get<Persistent>().SavedData.GetResult(
                levelInfo.Id, levelInfo.IsRandomLevel()
            );
            // A stored result with zero moves is treated the same as no result.
            if (previousResult != null && previousResult.MovesMade > 0) {
                MovesBest.text = Localization.Get("best", previousResult.MovesMade);
            } else {
                MovesBest.text = Localization.Get("best_none");
            }
            // Random levels show their Id; other levels show a 1-based index, e.g. LevelIndex 0
            // shows "#1".
            if (levelInfo.IsRandomLevel()) {
                LevelIndex.text = "#" + levelInfo.Id;
            } else {
                LevelIndex.text = "#" + (levelInfo.LevelIndex + 1);
            }
        } else if (mevent.Type == Mevent.MeventType.LevelComplete) {
            StartCoroutine(LevelComplete(mevent));
        }
    }
}
