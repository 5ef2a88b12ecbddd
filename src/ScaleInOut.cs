using DG.Tweening;
using fenladex.gui;
using UnityEngine;

/// <summary>
/// In activates the object and scales it up from zero to its own scale; Out scales it to zero and
/// deactivates it.
/// </summary>
public class ScaleInOut : Anim
{
    public float Duration = 0.3f;

    private Vector3 scale;
    private bool hasScale;

    public override void StartAnim(InOut inOut)
    {
        if (!hasScale)
        {
            scale = transform.localScale;
            hasScale = true;
        }
        transform.DOKill();
        if (inOut == InOut.In)
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(scale, Duration).SetDelay(Delay).OnComplete(RaiseDone);
        }
        else
        {
            transform.DOScale(Vector3.zero, Duration).SetDelay(DelayOut).OnComplete(() =>
            {
                gameObject.SetActive(false);
                RaiseDone();
            });
        }
    }
}
