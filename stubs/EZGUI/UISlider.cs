// Stand-in for the EZ GUI library: UISlider, a slider whose Value runs from 0 to 1; setting the
// Value calls its method at once. Nothing is drawn.
using System;
using System.Reflection;
using UnityEngine;

public class UISlider : SpriteRoot
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public SpriteText spriteText;

	float m_value;

	public float Value
	{
		get { return m_value; }
		set
		{
			m_value = Mathf.Clamp01(value);
			if(scriptWithMethodToInvoke != null)
				CallMethod();
		}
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

	// The method is called now, whatever its access, so the script sees the change within the
	// same call that set the Value.
	void CallMethod()
	{
		for(Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if(m != null)
			{
				((Action)Delegate.CreateDelegate(typeof(Action), scriptWithMethodToInvoke, m))();
				return;
			}
		}
	}
}
