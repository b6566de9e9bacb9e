// Stand-in for the GoKit tween library: GoTweenConfig, what a tween drives (named float
// properties), its ease and what it calls when done.
using System;
using System.Collections.Generic;

public class GoTweenConfig
{
	internal class FloatProp
	{
		public string name;
		public float endValue;
		public bool isRelative;
	}

	internal readonly List<FloatProp> props = new List<FloatProp>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative)
	{
		props.Add(new FloatProp { name = propertyName, endValue = endValue, isRelative = isRelative });
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}
}
