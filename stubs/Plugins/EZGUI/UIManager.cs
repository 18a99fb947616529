// Stand-in for EZ GUI's UIManager (no touch screen here): Tap is the host's finger; it reaches a control only when the UI is enabled, the ray is active and the control's layer is in a UI camera's mask.
using System.Collections.Generic;
using UnityEngine;

/// A camera the UI casts its ray through, and the layers it hits.
public class EZCameraSettings
{
    public Camera camera;
    public LayerMask mask = -1;
}

public class UIManager : MonoBehaviour
{
    public enum RAY_ACTIVE_STATE { Inactive, Momentary, Constant }

    public EZCameraSettings[] uiCameras = { new EZCameraSettings() };

    private static UIManager FInstance;
    private RAY_ACTIVE_STATE FRayActive = RAY_ACTIVE_STATE.Constant;

    public static UIManager instance { get { return FInstance; } }

    /// Inactive: taps are refused; Momentary: one more tap passes, then Inactive; Constant: every tap passes.
    public RAY_ACTIVE_STATE RayActive { get { return FRayActive; } set { FRayActive = value; } }

    private void Awake() { FInstance = this; }

    public void ReplaceCamera(int pIndex, Camera pCamera) { uiCameras[pIndex].camera = pCamera; }

    /// Taps the active control whose object has that name or path ("Panel/btn_play"): a press, then a tap,
    /// through the control's OnInput. True when a live control (not deleted, disabled or hidden) took it.
    public bool Tap(string pNameOrPath)
    {
        if (!enabled || !gameObject.active) return Refuse(pNameOrPath, "the UI is disabled");
        if (FRayActive == RAY_ACTIVE_STATE.Inactive) return Refuse(pNameOrPath, "the UI ray is inactive");
        var found = new List<UIButton>();
        foreach (UIButton b in FindObjectsOfType(typeof(UIButton)))
        {
            string path = PathOf(b.transform);
            if (path == pNameOrPath || path.EndsWith("/" + pNameOrPath)) found.Add(b);
        }
        if (found.Count == 0) return Refuse(pNameOrPath, "no active control has that name");
        UIButton btn = found.Find(InMask);
        if (btn == null) return Refuse(pNameOrPath, "its layer " + found[0].gameObject.layer + " is not in the UI camera mask");
        if (found.Count > 1) Debug.Log("EZ GUI: " + found.Count + " controls match " + pNameOrPath + ", tapping " + PathOf(btn.transform));
        if (FRayActive == RAY_ACTIVE_STATE.Momentary) FRayActive = RAY_ACTIVE_STATE.Inactive;
        Debug.Log("EZ GUI: tap " + PathOf(btn.transform));
        var ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS };
        btn.OnInput(ref ptr);
        ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
        btn.OnInput(ref ptr);
        if (!btn.deleted && btn.controlIsEnabled && !btn.IsHidden()) return true;
        Debug.Log("EZ GUI: the control is " + (btn.deleted ? "deleted" : btn.IsHidden() ? "hidden" : "disabled") + ": it ignores the tap");
        return false;
    }

    private bool InMask(UIButton pBtn)
    {
        foreach (EZCameraSettings c in uiCameras)
            if ((c.mask.value & (1 << pBtn.gameObject.layer)) != 0) return true;
        return false;
    }

    private static string PathOf(Transform pT)
    {
        return pT.parent == null ? pT.name : PathOf(pT.parent) + "/" + pT.name;
    }

    private static bool Refuse(string pNameOrPath, string pWhy)
    {
        Debug.Log("EZ GUI: tap " + pNameOrPath + " refused: " + pWhy);
        return false;
    }
}
