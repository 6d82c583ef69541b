/*
 * Puts a message in the tips screen and closes the screen two seconds later. Each new message
 * restarts that timer.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A short message that closes itself
/// </summary>
public class TipsView : ViewBase
{
    private UILabel lblTips;
    private Coroutine closeCoroutine;

    protected override void InitView()
    {
        base.InitView();
        lblTips = transform.Find("lblTips").GetComponent<UILabel>();
    }

    /// <summary>
    /// Shows the text for 2 seconds
    /// </summary>
    public static void ShowTips(string tips)
    {
        var view = SingletonSelf<ViewManager>.GetSingleton().OpenView<TipsView>("TipsView");
        view.lblTips.text = tips;
        // Stopping the earlier timer keeps it from closing a later tip early. For example, a
        // second tip at 1.5 s still shows for its full 2 s.
        if (view.closeCoroutine != null)
        {
            view.StopCoroutine(view.closeCoroutine);
        }

        view.closeCoroutine = view.StartCoroutine(view.YieldClose());
    }

    private IEnumerator YieldClose()
    {
        yield return new WaitForSeconds(2f);
        OnClose();
    }

    public override string GetViewName()
    {
        return "TipsView";
    }
}
