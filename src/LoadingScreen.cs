/*
 * A loading overlay kept across scene loads. It animates a float property on a material together
 * with a sliding text. AnimIn tweens the property from 1 to 0 while the text slides in from 700
 * units left of its current position. AnimOut tweens it from 0 to 1 and slides the text 700 units
 * right. Each returns a promise resolved when the material tween completes; the text tween shares
 * Duration but is not awaited.
 */
using DG.Tweening;
using Promises;
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
    [Header("New")]
    public Material TransitionMat;

    public GameObject Bg;
    public Transform Text;

    [Space]
    public float Duration = 1f;
    public string TransitionMatPropName = "_Progress";

    private void Start() {
        DontDestroyOnLoad(gameObject);
    }

    public bool EnableBackground {
        set {
            Bg.SetActive(value);
        }
    }

    public float SetShaderTransition {
        set {
            TransitionMat.SetFloat(TransitionMatPropName, value);
        }
    }

    public Promise AnimIn() {
        Deferred def = new Deferred();

        var ease = Ease.OutCubic;

        // Setting the start value first makes the tween begin at 1 whatever value the property was
        // left at.
        TransitionMat.SetFloat(TransitionMatPropName, 1f);
        var tweenTransition = TransitionMat.
            DOFloat(0f, TransitionMatPropName, Duration).
            SetEase(ease);

        tweenTransition.OnComplete(() => {
            def.Resolve();
        });

        Vector3 textPos = Text.localPosition;
        // The text jumps 700 units left of its current position and tweens back to it.
        Text.localPosition += Vector3.right * -700f;
        Text.DOLocalMove(textPos, Duration).
            SetEase(ease);

        return def.Promise();
    }

    public Promise AnimOut() {
        Deferred def = new Deferred();

        var ease = Ease.InCubic;

        TransitionMat.SetFloat(TransitionMatPropName, 0f);
        var tweenTransition = TransitionMat.
            DOFloat(1f, TransitionMatPropName, Duration).
            SetEase(ease);

        tweenTransition.OnComplete(() => {
            def.Resolve();
        });

        Vector3 textPos = Text.localPosition;
        Text.DOLocalMove(textPos + Vector3.right * 700f, Duration).
            SetEase(ease);

        return def.Promise();
    }
}
