/*
 * Shows coins for one currency at a given panel depth, plays their tweens and hides them one
 * second later.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Coins flying to the currency's label
/// </summary>
public class AddCurrencyTween : MonoBehaviour
{
    public enum Currency
    {
        Gold
    }

    public void Show(Currency currency, int depth)
    {
        gameObject.SetActive(true);
        GetComponent<UIPanel>().depth = depth;
        // The sprite name comes from the enum name, e.g. Gold gives UI_Icon_Gold.
        transform.Find("picIcon").GetComponent<UISprite>().spriteName = "UI_Icon_" + currency;
        ViewTools.PlayTweenElement(null, transform);
        StartCoroutine(YieldHide());
    }

    private IEnumerator YieldHide()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
