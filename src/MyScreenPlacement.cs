/*
 * Places this object once, in Start, at a fraction of the camera's visible area given by x and y.
 */
using UnityEngine;

public class MyScreenPlacement : MonoBehaviour 
{
	public Camera cam;
	public float x;
	public float y;
	
	private Vector3 leftUpperCorner;
	private Vector3 rightLowerCorner;
	private float width;
	private float height;
	
	void Start()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		
		leftUpperCorner = cam.ScreenToWorldPoint(Vector3.zero);
		rightLowerCorner = cam.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
		
		width = rightLowerCorner.x - leftUpperCorner.x;
		height = rightLowerCorner.y - leftUpperCorner.y;
		
		// Screen point (0,0) is bottom-left, so x=0.5, y=0.5 puts the object at the screen centre.
		transform.position = new Vector3(leftUpperCorner.x + x*width,leftUpperCorner.y + y*height, transform.position.z);
	}
}
