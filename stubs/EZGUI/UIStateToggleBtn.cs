// Stand-in for the EZ GUI library: UIStateToggleBtn, a button with named states that the scene
// gives (stateNames); a tap moves it to the next state, then calls its method.
using System;

public class UIStateToggleBtn : UIButton
{
	public string[] stateNames = new string[0];

	protected int curStateIndex;

	public string StateName
	{
		get { return stateNames[curStateIndex]; }
	}

	public void SetToggleState(int s)
	{
		curStateIndex = s;
	}

	// A name the button does not have leaves the state as it is.
	public void SetToggleState(string stateName)
	{
		int i = Array.IndexOf(stateNames, stateName);
		if(i >= 0)
			curStateIndex = i;
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if(!deleted && m_controlIsEnabled && !IsHidden() && ptr.evt == whenToInvoke && stateNames.Length > 0)
			curStateIndex = (curStateIndex + 1) % stateNames.Length;
		base.OnInput(ref ptr);
	}
}
