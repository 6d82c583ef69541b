using UnityEngine;

/// <summary>
/// Draws an effect's panel above another panel
/// </summary>
public class UIPanelSort : MonoBehaviour
{
    public void SetDepth(UIPanel panel, int offset)
    {
        GetComponent<UIPanel>().depth = panel.depth + offset;
    }
}
