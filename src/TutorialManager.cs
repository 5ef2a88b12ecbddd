/*
 * Shows and hides the swipe and tap tutorial overlays in response to dispatched game events. In
 * Awake it registers as a listener and as the TutorialManager dependency, and it unregisters from
 * the dispatcher on destroy. On level start it fades in the swipe hint for the first two campaign
 * levels and shows the tap hint on the second, pointing it at a Cuber other than the first
 * selected one. The first swipe fades the swipe hint out, and SelectionMade hides the tap hint.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialManager : MonoBehaviour, IMeventListener<Mevent> {

    public CanvasGroup SwipeTutorial;
    public WorldAlignedGui TapTutorial;

    void Awake() {
        MeventDispatcher<Mevent>.Instance.AddListener(this);
        Dependencies.Set<TutorialManager>(this);
    }

    void OnDestroy() {
        MeventDispatcher<Mevent>.Instance.RemoveListener(this);
    }

    void PositionTap() {
        Game game = Dependencies.Get<Game>();
        foreach (Cuber c in game.Cubers) {
            // Picks the first Cuber that differs from SelectedCubers[0]; if none differs, the
            // target stays unchanged.
            if (c != game.SelectedCubers[0]) {
                TapTutorial.WorldTarget = c.transform;
                break;
            }
        }
    }

    public void SelectionMade() {
        if (TapTutorial.gameObject.activeSelf) {
            TapTutorial.gameObject.SetActive(false);
        }
    }

    public void OnMevent(Mevent mevent) {
        if (mevent.Type == Mevent.MeventType.LevelStart) {
            if (mevent.Level.LevelIndex < 2 && !mevent.Level.IsRandomLevel()) {
                // Alpha is reset to 0 before the one-second fade, so the hint fades in even if it
                // was already visible.
                SwipeTutorial.alpha = 0;
                SwipeTutorial.DOFade(1, 1);
                SwipeTutorial.gameObject.SetActive(true);
            } else if (SwipeTutorial.gameObject.activeSelf) {
                SwipeTutorial.gameObject.SetActive(false);
            }
            if (mevent.Level.LevelIndex == 1 && !mevent.Level.IsRandomLevel()) {
                PositionTap();
                TapTutorial.gameObject.SetActive(true);
            } else if (TapTutorial.gameObject.activeSelf) {
                TapTutorial.gameObject.SetActive(false);
            }
        } else if (mevent.Type == Mevent.MeventType.FirstSwipe) {
            if (SwipeTutorial.gameObject.activeSelf) {
                Tweener t = SwipeTutorial.DOFade(0, 1);
                // Deactivated only when the fade completes, so the fade-out stays visible.
                t.OnComplete(() => SwipeTutorial.gameObject.SetActive(false));
            }
        }
    }
}
