// Stand-in for the EZ GUI library: POINTER_INFO, one input event delivered to a control's OnInput.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP
	}

	public INPUT_EVENT evt;
}
