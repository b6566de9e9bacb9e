// Stand-in for the GoKit tween library: a running tween. It sets each named float property of its
// target, by reflection whatever its access, from the value it had when the tween was made to the
// end value (start + end when relative), along the ease.
using System.Reflection;
using UnityEngine;

public class AbstractGoTween
{
	internal readonly object target;
	internal readonly GoTweenConfig config;
	readonly float duration;
	readonly PropertyInfo[] properties;
	readonly float[] startValues;
	float elapsed;

	internal AbstractGoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		properties = new PropertyInfo[config.props.Count];
		startValues = new float[config.props.Count];
		for(int i = 0; i < properties.Length; i++)
		{
			properties[i] = target.GetType().GetProperty(config.props[i].name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			startValues[i] = (float)properties[i].GetValue(target);
		}
	}

	// Moves the tween on by dt seconds; true once it has reached its end.
	internal bool Advance(float dt)
	{
		elapsed += dt;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		float eased = config.easeType == GoEaseType.SineInOut ? -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f) : t;
		for(int i = 0; i < properties.Length; i++)
		{
			GoTweenConfig.FloatProp p = config.props[i];
			float end = p.isRelative ? startValues[i] + p.endValue : p.endValue;
			properties[i].SetValue(target, startValues[i] + (end - startValues[i]) * eased);
		}
		return t >= 1f;
	}
}
