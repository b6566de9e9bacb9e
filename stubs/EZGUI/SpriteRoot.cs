// Stand-in for the EZ GUI library: SpriteRoot, the base of its sprites and controls. Nothing is
// drawn; it keeps the colour and the size the scene gives it.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public virtual void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}

	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		color = s.color;
		width = s.width;
		height = s.height;
	}
}
