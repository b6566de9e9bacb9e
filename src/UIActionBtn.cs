/*
 * EZ GUI button that sets UIManager's raycast state from its input before normal button handling.
 * A repeat button keeps the ray on indefinitely while active and off otherwise. Other buttons make
 * it momentary on their invoke event. Deleted controls ignore input, and disabled or hidden ones
 * skip the raycast change.
 */
using UnityEngine;

#region Action Button
/// <summary>
/// Special purpose button subclass used to enable or disable the mouse raycast.
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{	
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if(deleted) return;
		if(!m_controlIsEnabled || IsHidden()) {
			base.OnInput(ref ptr);
			return;			
		}

		if(repeat)
			UIManager.instance.RayActive = (controlState==CONTROL_STATE.ACTIVE) ? UIManager.RAY_ACTIVE_STATE.Indefinite : UIManager.RAY_ACTIVE_STATE.OFF;
		else if(ptr.evt==whenToInvoke)
			UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		
		base.OnInput(ref ptr);
	}
		
	/// <summary>
	/// Makes a new GameObject at pos and attaches this button to it.
	/// </summary>
	public static UIActionBtn Create(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		return	(UIActionBtn)go.AddComponent(typeof(UIActionBtn));		
	}
	
	public static UIActionBtn Create(string name, Vector3 pos, Quaternion rotation)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;		
		return	(UIActionBtn)go.AddComponent(typeof(UIActionBtn));		
	}

}
#endregion
