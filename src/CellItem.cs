using System.Linq;
using UnityEngine;

/// <summary>
/// A cell of the grid, holding at most one MergeItem
/// </summary>
public class CellItem : MonoBehaviour
{
    public int CellIndex;

    private GameObject picLock;
    private GameObject picHight;
    private bool isLock;

    private void Awake()
    {
        // The frame is child 0: the unlock tween scales it.
        transform.Find("picCell");
        picLock = transform.Find("picLock").gameObject;
        picHight = transform.Find("picHight").gameObject;
        picHight.SetActive(false);
    }

    public bool IsLock
    {
        get => isLock;
        set
        {
            isLock = value;
            picLock.SetActive(value);
        }
    }

    /// <summary>
    /// The item in the cell, or null
    /// </summary>
    public MergeItem GetItem => GetComponentsInChildren<MergeItem>().FirstOrDefault();

    public bool IsHaveMergeItem()
    {
        return GetItem != null;
    }

    /// <summary>
    /// Highlights the cell as a place to merge into
    /// </summary>
    public void SetHight(bool isHight)
    {
        picHight.SetActive(isHight);
    }
}
