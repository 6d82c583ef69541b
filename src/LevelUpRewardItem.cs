using EnumType;
using UnityEngine;

/// <summary>
/// A level-up reward that flies to what it unlocks
/// </summary>
public class LevelUpRewardItem : MonoBehaviour
{
    private UISprite picIcon;
    private UILabel lblValue;

    private void Awake()
    {
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
        lblValue = transform.Find("lblValue").GetComponent<UILabel>();
    }

    public void RefreshItem(LevelUpRewardType type, int value)
    {
        picIcon.spriteName = "UI_Reward_" + type;
        lblValue.text = "+" + value;
    }
}
