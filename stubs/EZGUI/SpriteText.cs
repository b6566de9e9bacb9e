// Stand-in for the EZ GUI library: SpriteText, a text label. It keeps its text and colour; nothing
// is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// The label a control makes for itself the first time its Text is set.
	internal static SpriteText CreateFor(Component control)
	{
		GameObject go = new GameObject(control.name + " text");
		go.transform.parent = control.transform;
		return go.AddComponent<SpriteText>();
	}
}
