/*
 * A UIButton that sets UIManager's ray mode before the normal handling runs. A repeating button
 * keeps the ray constant while its state is ACTIVE, and other buttons make it momentary on their
 * whenToInvoke event. Create builds a new GameObject at a position, optionally rotated, that
 * carries this component.
 */
using System;
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
	public override void OnInput( ref POINTER_INFO ptr )
	{
		// Deleted buttons skip base handling entirely.
		if( this.deleted )
			return;
		
		// ignore anything if we aren't enabled
		if( !m_controlIsEnabled || this.IsHidden() )
		{
			// Disabled or hidden buttons still get base handling but leave the ray mode unchanged.
			base.OnInput( ref ptr );
			return;
		}

        if( repeat )
		{
			UIManager.instance.RayActive = ( controlState == UIButton.CONTROL_STATE.ACTIVE ) ? UIManager.RAY_ACTIVE_STATE.Constant : UIManager.RAY_ACTIVE_STATE.Inactive;
		}
		else if( ptr.evt == this.whenToInvoke )
		{
			UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		}
		
		base.OnInput( ref ptr );
	}
	
	#region Static Methods
	/// <summary>
	/// Creates a new ActionButton gameobject.
	/// </summary>
	public static UIActionBtn Create(string name,Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
			
		UIActionBtn bu = (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
		return bu;
	}

	public static UIActionBtn Create(string name,Vector3 pos,Quaternion rotation)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;
			
		UIActionBtn bu = (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
		return bu;
	}
	#endregion
}
