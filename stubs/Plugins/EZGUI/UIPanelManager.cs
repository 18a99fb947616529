// Stand-in for EZ GUI's UIPanelManager (no transitions here): the panels are UIPanels on its object's children; one is showing at a time.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    public UIPanel initialPanel;
    public bool deactivateAllButInitialAtStart;

    private UIPanel FCurrent;

    /// The panel showing.
    public UIPanel CurrentPanel { get { return FCurrent; } }

    private void Start()
    {
        if (deactivateAllButInitialAtStart)
        {
            foreach (Transform t in transform)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null && p != initialPanel) t.gameObject.SetActiveRecursively(false);
            }
        }
        if (FCurrent == null) FCurrent = initialPanel;
    }

    /// Shows the panel with that index and dismisses the one showing. A panel that was deactivated on dismiss
    /// (or is inactive) is activated with all its children; one that stayed active keeps its children as they are.
    public void BringIn(int pIndex)
    {
        UIPanel panel = null;
        foreach (Transform t in transform)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null && p.index == pIndex) { panel = p; break; }
        }
        if (panel == null)
        {
            Debug.LogWarning("UIPanelManager: no panel " + pIndex);
            return;
        }
        if (FCurrent != null && FCurrent != panel && FCurrent.deactivateAllOnDismiss) FCurrent.gameObject.SetActiveRecursively(false);
        if (panel.deactivateAllOnDismiss || !panel.gameObject.active) panel.gameObject.SetActiveRecursively(true);
        FCurrent = panel;
        Debug.Log("EZ GUI: panel " + pIndex + " " + panel.name);
    }

    public override string ToString() { return "UIPanelManager" + (FCurrent != null ? " showing " + FCurrent.index : string.Empty); }
}
