// Stand-in for EZ GUI's UIPanel (no renderer here): a screen of controls that a UIPanelManager brings in by its index.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int index;
    // Dismissing the panel deactivates it and all its children.
    public bool deactivateAllOnDismiss;

    public override string ToString() { return "UIPanel " + index; }
}
