/*
 * The level-complete panel, driven by the Mevent that Hud assigns right after instantiating it,
 * before Start runs. Start plays a sound and wires Menu, Restart and Next. It shows as many stars
 * as were earned, shows the move targets for stars not yet earned and flags a record. It then
 * plays one star sound per star and optionally logs the result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using fenladex;

public class LevelCompletePanel : MonoBehaviour {
    [Space]
    public GameObject[] Stars;

    public Text GoldStarReq;
    public Text SilverStarReq;

    public GameObject IsRecordText;

    public Button MenuBtn;
    public Button RestartBtn;
    public Button NextBtn;

    public Mevent LevelCompleteMevent { get; set; }

    /// <summary>
    /// Start runs as a coroutine so the star sounds can be spaced in time after the setup
    /// completes.
    /// </summary>
    private IEnumerator Start() {
        Dependencies.Get<AudioPlayer>().Play(AudioMap.ID.LevelComplete, 0.5f);

        Game game = Dependencies.Get<Game>();
        Hud hud = Dependencies.Get<Hud>();

        MenuBtn.onClick.AddListener(() => {
            // Menu and Next act only once the interstitial promise settles, through Always;
            // Restart shows no ad.
            Dependencies.Get<InterstitialHelper>().ShowAd().Always(() => {
                hud.OpenMenu(false);
            });
        });

        RestartBtn.onClick.AddListener(() => {
            hud.ShowItems(true);
            game.ReplayLevel();
        });

        NextBtn.onClick.AddListener(() => {
            Dependencies.Get<InterstitialHelper>().ShowAd().Always(() => {
                hud.ShowItems(true);
                game.NextLevel();
            });
        });

        LevelInfo levelInfo = LevelCompleteMevent.Level;
        int stars = LevelCompleteMevent.Stars;

        // Star i is active when i < stars, e.g. 2 stars lights Stars[0] and Stars[1].
        for (int i = 0; i < Stars.Length; i++) {
            Stars[i].SetActive(i < stars);
        }

        // The gold target shows only below 3 stars and the silver target only below 2, so a 3-star
        // result hides both.
        if (stars < 3) {
            GoldStarReq.text = levelInfo.GoldMoves.ToString();
        } else {
            GoldStarReq.gameObject.SetActive(false);
        }

        if (stars < 2) {
            SilverStarReq.text = levelInfo.SilverMoves.ToString();
        } else {
            SilverStarReq.gameObject.SetActive(false);
        }

        IsRecordText.SetActive(LevelCompleteMevent.IsRecord);

        yield return new WaitForSeconds(0.55f);

        // Sounds start 0.55 s after setup and follow each other every 0.25 s, e.g. three stars
        // sound at 0.55, 0.80 and 1.05 s.
        for (int i = 0; i < stars; i++) {
            Dependencies.Get<AudioPlayer>().Play(AudioMap.ID.StarRecieved, 0.35f);
            yield return new WaitForSeconds(0.25f);
        }

        if (GameConfig.ExtendedTracking) {
            Dependencies.Get<TrackingWrapper>().LogEvent(
                "level_result",
                levelInfo.Id, LevelCompleteMevent.MovesMade.ToString(),
                1
            );
        }
    }
}
