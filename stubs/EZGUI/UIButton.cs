// Stand-in for the EZ GUI library: UIButton, a control that calls a method of a script when the
// input event it waits for (a tap by default) reaches it through OnInput. Nothing is drawn.
using UnityEngine;

public class UIButton : SpriteRoot
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	public bool repeat;
	public SpriteText spriteText;

	protected bool deleted;
	protected bool m_controlIsEnabled = true;
	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	// Setting it makes the label child the first time.
	public string Text
	{
		get { return spriteText == null ? "" : spriteText.Text; }
		set
		{
			if(spriteText == null)
				spriteText = SpriteText.CreateFor(this);
			spriteText.Text = value;
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
		m_controlIsEnabled = s != CONTROL_STATE.DISABLED;
	}

	// A control whose object is not active in the hierarchy is hidden.
	public bool IsHidden()
	{
		return !gameObject.activeInHierarchy;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if(deleted || !m_controlIsEnabled || IsHidden()) return;

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			m_ctrlState = CONTROL_STATE.ACTIVE;
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			m_ctrlState = CONTROL_STATE.NORMAL;

		if(ptr.evt == whenToInvoke && scriptWithMethodToInvoke != null)
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
	}

	public override void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		base.Copy(s, flags);
		if(!(s is UIButton)) return;

		UIButton b = (UIButton)s;
		if((flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings)
		{
			scriptWithMethodToInvoke = b.scriptWithMethodToInvoke;
			methodToInvoke = b.methodToInvoke;
			whenToInvoke = b.whenToInvoke;
			delay = b.delay;
			repeat = b.repeat;
		}
	}

	protected virtual void OnDestroy()
	{
		deleted = true;
	}
}
