// Stand-in for EZ GUI's UIStateToggleBtn (no renderer here): a button with numbered states; a tap steps to the next one.
using UnityEngine;

public class UIStateToggleBtn : UIButton
{
    // How many states the button cycles through.
    public int stateCount = 2;

    private int FState;

    public void SetState(int pState) { FState = pState; }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && !deleted && m_controlIsEnabled && !IsHidden())
            FState = (FState + 1) % stateCount;
        base.OnInput(ref ptr);
    }

    protected override void CopyFrom(Component pSource)
    {
        base.CopyFrom(pSource);
        FState = ((UIStateToggleBtn)pSource).FState;
    }

    protected override string Details() { return " state " + FState + base.Details(); }
}
