// Stand-in for NGUI's tweens, written from the game's calls (not from NGUI's code): a tween runs
// delay + duration seconds of frame time, moving linearly from `from` to `to`, then disables itself.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public AnimationCurve animationCurve;
    public int tweenGroup;
    private float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0f;
        Sample(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delay + duration)
        {
            Sample(1f);
            enabled = false;
        }
        else if (elapsed > delay)
        {
            Sample((elapsed - delay) / duration);
        }
    }

    protected virtual void Sample(float factor)
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
