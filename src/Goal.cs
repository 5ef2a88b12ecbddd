/*
 * A colored goal tile whose completion state drives an indicator child. Start applies the color's
 * material and mesh, tints the indicator with that color at half alpha, and initialises Done to
 * false. Setting Done shows or hides the indicator.
 */
using UnityEngine;
using DG.Tweening;

public class Goal : MonoBehaviour {
    private GridObject gridObj;

    public GameObject CompletedIndicator;

    private bool done = false;
    private Vector3 indiScale;

    public bool Done {
        get {
            return done;
        }
        set {
            CompletedIndicator.SetActive(value);
            // Only a change from false to true replays the bounce-in from 0.05 scale and the
            // sound; repeated true sets and any false set skip both.
            if (value != done && value) {
                CompletedIndicator.transform.localScale = Vector3.one * 0.05f;
                var tween = CompletedIndicator.transform.DOScale(indiScale, 1f);
                tween.SetEase(Ease.OutBounce);
                Dependencies.Get<AudioPlayer>().Play(AudioMap.ID.GoalComplete, 0.5f);
            }
            done = value;
        }
    }

    private void Start() {
        gridObj = GetComponent<GridObject>();
        // Captured before Done is first set, so the tween returns to the prefab's authored scale.
        indiScale = CompletedIndicator.transform.localScale;

        Material m = Dependencies.Get<ColorMaterialMap>().Get(gridObj.Color);
        GetComponent<MeshRenderer>().material = m;
        GetComponent<MeshFilter>().sharedMesh = Dependencies.Get<ColorMeshMap>().Get(gridObj.Color);

        Renderer child = CompletedIndicator.GetComponent<Renderer>();
        Material childMat = child.material;
        Color goalColor = m.color;
        goalColor.a = .5f;
        // Reading child.material gives this renderer its own material instance, so the tint does
        // not spread to other indicators.
        childMat.SetColor("_TintColor", goalColor);
        child.material = childMat;

        Done = false;
    }
}
