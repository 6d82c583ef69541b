using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the tweens of an animated group: those on its object and its active children
/// </summary>
public class TweenElement : MonoBehaviour
{
    /// <summary>
    /// The tweens of that group, all of them for group 0
    /// </summary>
    public UITweener[] GetTweeners(int group)
    {
        return GetComponentsInChildren<UITweener>().Where(item => group == 0 || item.tweenGroup == group).ToArray();
    }
}
