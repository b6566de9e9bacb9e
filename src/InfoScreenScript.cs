/*
 * Info panel whose back button hides it by moving it far offscreen and clearing isOpen.
 */
using UnityEngine;

public class InfoScreenScript : MonoBehaviour 
{
	public UIButton backButton;
	
	public UIScrollList list;
	
	public bool isOpen = false;
	
	public void Start()
	{
		backButton.scriptWithMethodToInvoke = this;
		backButton.methodToInvoke = "Back";
		backButton.Text = NativeCode.GetLocalizedStringFromTable("Back","Interface");
	}
	
	public void Back()
	{
		// Only x and y change; z is kept.
		transform.localPosition = new Vector3(1000,1000,transform.localPosition.z);
		isOpen = false;
	}
}
