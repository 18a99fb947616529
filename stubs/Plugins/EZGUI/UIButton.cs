// Stand-in for EZ GUI's UIButton (no touch screen here): a tap from UIManager.Tap reaches OnInput, which calls the button's method by name and its delegate.
using System;
using System.Reflection;
using UnityEngine;

/// Any EZ GUI control, as handed to a value-changed delegate.
public interface IUIObject { }

public delegate void EZValueChangedDelegate(IUIObject pObj);

/// A pointer event sent to a control.
public struct POINTER_INFO
{
    public enum INPUT_EVENT { PRESS, TAP }

    public INPUT_EVENT evt;
}

[Flags]
public enum ControlCopyFlags { Appearance = 1, Settings = 2, State = 4, All = 7 }

public class UIButton : SpriteRoot, IUIObject
{
    public enum CONTROL_STATE { NORMAL, ACTIVE }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay;
    public bool repeat;
    // Set when the control is being destroyed: it ignores input.
    public bool deleted;

    protected bool m_controlIsEnabled = true;
    private CONTROL_STATE FState;
    private EZValueChangedDelegate FChanged;

    public bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
    public CONTROL_STATE controlState { get { return FState; } }

    public void SetValueChangedDelegate(EZValueChangedDelegate pDelegate) { FChanged = pDelegate; }

    /// A deleted, disabled or hidden control ignores input; otherwise a press makes it ACTIVE and
    /// the whenToInvoke event calls methodToInvoke (after delay) and the value-changed delegate.
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (deleted || !m_controlIsEnabled || IsHidden()) return;
        FState = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ? CONTROL_STATE.ACTIVE : CONTROL_STATE.NORMAL;
        if (ptr.evt != whenToInvoke) return;
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
        {
            if (delay > 0) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
            else CallByName(scriptWithMethodToInvoke, methodToInvoke);
        }
        if (FChanged != null) FChanged(this);
    }

    private static void CallByName(MonoBehaviour pScript, string pMethod)
    {
        for (Type t = pScript.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(pMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(pScript, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return;
        }
        Debug.LogError("UIButton: " + pScript.GetType().Name + " has no method " + pMethod + "()");
    }

    public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
    {
        if ((flags & ControlCopyFlags.Appearance) != 0) base.Copy(s);
        var b = s as UIButton;
        if (b == null) return;
        if ((flags & ControlCopyFlags.Settings) != 0)
        {
            scriptWithMethodToInvoke = b.scriptWithMethodToInvoke;
            methodToInvoke = b.methodToInvoke;
            whenToInvoke = b.whenToInvoke;
            delay = b.delay;
            repeat = b.repeat;
        }
        if ((flags & ControlCopyFlags.State) != 0)
        {
            m_controlIsEnabled = b.m_controlIsEnabled;
            FState = b.FState;
        }
    }

    protected override void CopyFrom(Component pSource)
    {
        base.CopyFrom(pSource);
        m_controlIsEnabled = ((UIButton)pSource).m_controlIsEnabled;
    }

    private void OnDestroy() { deleted = true; }

    protected override string Details()
    {
        return (m_controlIsEnabled ? string.Empty : " disabled") + (deleted ? " deleted" : string.Empty);
    }
}
