/*
 * EZ GUI button that opens its URL. After base input handling, an enabled, visible button
 * schedules DoURL after delay seconds when the invoke event arrives. DoURL opens the link only if
 * the device reports some network reachability.
 */
using UnityEngine;

#region Button for link to the web
[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{	
	public string 	URL; // the URL to go to when button is clicked
	
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if(deleted) return;
		base.OnInput(ref ptr);
		if(!m_controlIsEnabled || IsHidden()) return;
		
        if(ptr.evt == whenToInvoke) Invoke("DoURL", delay); // invoke the URL		
	}

	protected void DoURL() {
        if( Application.internetReachability != NetworkReachability.NotReachable )
		    Application.OpenURL(URL);		
	}

	public override void Copy(SpriteRoot s)
	{
		Copy (s, ControlCopyFlags.All);
	}

	/// <summary>
	/// Base settings are always copied, but the URL is copied only when the source is also a
	/// UIBtnWWW and the Settings flag is set.
	/// </summary>
	public override void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		base.Copy (s, flags);		
		if(!(s is UIBtnWWW)) return;

		UIBtnWWW btn = (UIBtnWWW)s;
		if((flags & ControlCopyFlags.Settings)==ControlCopyFlags.Settings) 
			URL = btn.URL;		
	}

	public static UIBtnWWW Create(string name, Vector3 pos)
	{
		GameObject goBtn = new GameObject(name);
		goBtn.transform.position = pos;
		return	(UIBtnWWW)goBtn.AddComponent(typeof(UIBtnWWW));		
	}
	
	public static UIBtnWWW Create(string name, Vector3 pos, Quaternion rotation)
	{
		GameObject goBtn = new GameObject(name);
		goBtn.transform.position = pos;
		goBtn.transform.rotation = rotation;		
		return	(UIBtnWWW)goBtn.AddComponent(typeof(UIBtnWWW));		
	}
	
}
#endregion
