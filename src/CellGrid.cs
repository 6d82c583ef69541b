using UnityEngine;

/// <summary>
/// Lays out the cells in rows
/// </summary>
public class CellGrid : MonoBehaviour
{
    private const int MaxPerLine = 4;

    public float cellWidth = 160f;
    public float cellHeight = 160f;

    /// <summary>
    /// Places the active children in rows of MaxPerLine, in sibling order
    /// </summary>
    public void Execute()
    {
        var index = 0;
        for (var i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }

            child.localPosition = new Vector3(index % MaxPerLine * cellWidth, -(index / MaxPerLine) * cellHeight, 0f);
            index++;
        }
    }
}
