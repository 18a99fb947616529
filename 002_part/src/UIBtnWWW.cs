/*
 * A button that opens URL. OnInput runs the base handling first, then on the whenToInvoke event
 * schedules DoURL after delay seconds. DoURL opens only when the device reports internet
 * reachability. The Copy overrides carry URL over when the source is a UIBtnWWW and the Settings
 * flag is set.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
	public string URL;
	
	public override void OnInput( ref POINTER_INFO ptr )
	{
		if( this.deleted )
			return;

		// let the button do it's thing
		base.OnInput( ref ptr );
		
		// ignore anything if we're not enabled
		if( !m_controlIsEnabled || this.IsHidden() )
			return;
		
		if( ptr.evt == this.whenToInvoke )
		{
			// Invoke looks the method up by its name string, so renaming DoURL breaks this call
			// without a compile error.
			this.Invoke( "DoURL", this.delay );
		}
	}

	protected void DoURL()
	{
		if ( iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable )
		{		
			Application.OpenURL( URL );
		}	
	}
	
	#region copy operators
	public override void Copy( SpriteRoot s )
	{
		Copy( s, ControlCopyFlags.All );
	}
	
	public override void Copy( SpriteRoot s, ControlCopyFlags flags )
	{
		base.Copy( s, flags );
		
		// Sources of any other type receive only the base copy.
		if( !( s is UIBtnWWW ) )
			return;
		
		UIBtnWWW bu = (UIBtnWWW)s;
		if( (flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings )
		{
			URL			= bu.URL;
		}
	}
	#endregion
	
	#region static Methods
	/// <summary>
	/// Creates a new weblink button gameobject.
	/// </summary>
	public static UIBtnWWW Create( string name, Vector3 pos )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		
		UIBtnWWW bu = (UIBtnWWW)go.AddComponent( typeof( UIBtnWWW ) );
		return bu;
	}

	public static UIBtnWWW Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		go.transform.rotation = rotation;
		
		UIBtnWWW bu = (UIBtnWWW)go.AddComponent( typeof( UIBtnWWW ) );
		return bu;
	}
	#endregion
}
