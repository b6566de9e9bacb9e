using UnityEngine;

/// <summary>
/// Helpers for turning objects and switching their renderers.
/// </summary>
public static class Helper
{
	/// <summary>
	/// Turns the transform part of the way toward target; called each frame, the turn eases in.
	/// </summary>
	public static void lookSmoothAt(Vector3 target, Transform transform, float speed)
	{
		Quaternion targetRotation = Quaternion.LookRotation(target - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * speed);
	}

	/// <summary>
	/// Sets enabled on every T renderer of the object and its children, inactive ones included.
	/// </summary>
	public static void DeactivateRenderer<T>(GameObject go, bool on) where T : Renderer
	{
		foreach(T renderer in go.GetComponentsInChildren<T>(true))
		{
			renderer.enabled = on;
		}
	}
}
