// Stand-in for the GoKit tween library: Go starts and stops tweens. Its runner, a small behaviour
// on an object kept across scene loads, advances them every frame.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static GoRunner runner;

	public static AbstractGoTween to(object target, float duration, GoTweenConfig config)
	{
		if(runner == null)
		{
			GameObject go = new GameObject("Go");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<GoRunner>();
		}
		AbstractGoTween tween = new AbstractGoTween(target, duration, config);
		runner.tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if(runner != null)
			runner.tweens.RemoveAll(t => t.target == target);
	}
}

internal class GoRunner : MonoBehaviour
{
	internal readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	void Update()
	{
		// A copy, since onComplete may start new tweens or kill others.
		foreach(AbstractGoTween tween in new List<AbstractGoTween>(tweens))
		{
			if(!tweens.Contains(tween)) continue;

			UnityEngine.Object o = tween.target as UnityEngine.Object;
			if(!ReferenceEquals(o, null) && o == null)
			{
				tweens.Remove(tween);
				continue;
			}

			if(tween.Advance(Time.deltaTime))
			{
				tweens.Remove(tween);
				if(tween.config.onCompleteHandler != null)
					tween.config.onCompleteHandler(tween);
			}
		}
	}
}
