using System.Collections.Generic;
using Constant;
using UnityEngine;

/// <summary>
/// The new player's guide: ten steps, one shown at a time
/// </summary>
public class GuideView : MonoBehaviour
{
    public List<UserGuide> listGuide = new List<UserGuide>();

    /// <summary>
    /// The step on screen, 0 when none
    /// </summary>
    public int NowGuideID;

    private UILabel lblGuide;

    private void Awake()
    {
        for (var id = 1; id <= 10; id++)
        {
            listGuide.Add(new UserGuide {ID = id});
        }

        lblGuide = transform.Find("lblGuide").GetComponent<UILabel>();
        gameObject.SetActive(false);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnItemMerge, OnItemMerge);
    }

    /// <summary>
    /// Step 3 is the merge of the two bought items; step 4, sending the new item to the runway, follows
    /// </summary>
    private void OnItemMerge(object value)
    {
        if (NowGuideID == 3)
        {
            CloseGuide(3);
            StartGuide(4);
        }
    }

    public void StartGuide(int id)
    {
        NowGuideID = id;
        lblGuide.text = "Guide " + id;
        gameObject.SetActive(true);
    }

    public void CloseGuide(int id)
    {
        GetUserGuide(id).IsPlay = true;
        NowGuideID = 0;
        gameObject.SetActive(false);
    }

    public UserGuide GetUserGuide(int id)
    {
        return listGuide.Find(item => item.ID == id);
    }
}
