// Stand-in for the game engine (UnityEngine): legacy animation. A clip plays for its length, a
// looping clip until another one plays, a queued clip follows the current one; a disabled
// Animation does not advance. Curves set with SetCurve move a child transform while the clip plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Seconds; the host makes clips with a length.
		/// </summary>
		public float length;
		public WrapMode wrapMode;
		private readonly List<(string path, string property, AnimationCurve curve)> m_Curves = new List<(string, string, AnimationCurve)>();

		/// <summary>
		/// Animates "localPosition.x/y/z" or "localEulerAngles.x/y/z" of the transform at path
		/// ("" for the animated object itself).
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_Curves.Add((relativePath, propertyName, curve));
		}

		internal void Sample(Transform root, float time)
		{
			foreach (var binding in m_Curves)
			{
				Transform target = binding.path == "" ? root : root.Find(binding.path);
				if (target == null)
				{
					continue;
				}
				string[] parts = binding.property.Split('.');
				bool position = parts[0] == "localPosition";
				Vector3 v = position ? target.localPosition : target.localEulerAngles;
				float value = binding.curve.Evaluate(time);
				if (parts[1] == "x") v.x = value;
				if (parts[1] == "y") v.y = value;
				if (parts[1] == "z") v.z = value;
				if (position)
				{
					target.localPosition = v;
				}
				else
				{
					target.localEulerAngles = v;
				}
			}
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] private List<string> m_Names = new List<string>();
		[NonSerialized] private AnimationClip m_Current;
		[NonSerialized] private string m_CurrentName;
		[NonSerialized] private float m_Time;
		[NonSerialized] private readonly Queue<string> m_Queue = new Queue<string>();

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_Names.Add(newName);
		}

		/// <summary>
		/// The default clip starts when the object first becomes active.
		/// </summary>
		internal override void Awaken()
		{
			int i = m_Clips.IndexOf(clip);
			if (playAutomatically && clip != null && i >= 0)
			{
				Play(m_Names[i]);
			}
		}

		public AnimationClip GetClip(string name)
		{
			int i = m_Names.IndexOf(name);
			return i < 0 ? null : m_Clips[i];
		}

		public bool Play(string animation)
		{
			AnimationClip clip = GetClip(animation);
			if (clip == null)
			{
				return false;
			}
			m_Queue.Clear();
			m_Current = clip;
			m_CurrentName = animation;
			m_Time = 0f;
			clip.Sample(transform, 0f);
			return true;
		}

		/// <summary>
		/// Plays the clip unless it is already playing, which goes on undisturbed.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			if (!IsPlaying(animation))
			{
				Play(animation);
			}
		}

		public void PlayQueued(string animation)
		{
			if (isPlaying)
			{
				m_Queue.Enqueue(animation);
			}
			else
			{
				Play(animation);
			}
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && m_CurrentName == name;
		}

		public bool isPlaying
		{
			get { return m_Current != null && (m_Current.wrapMode == WrapMode.Loop || m_Time < m_Current.length); }
		}

		internal void Advance(float deltaTime)
		{
			if (m_Current == null || m_Destroyed || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			m_Time += deltaTime;
			bool looping = m_Current.wrapMode == WrapMode.Loop;
			m_Current.Sample(transform, looping && m_Current.length > 0f ? m_Time % m_Current.length : Mathf.Min(m_Time, m_Current.length));
			if (!looping && m_Time >= m_Current.length)
			{
				if (m_Queue.Count > 0)
				{
					Play(m_Queue.Dequeue());
				}
				else
				{
					m_Current = null;
				}
			}
		}
	}
}
