// Stand-in for the Unity engine: textures, materials, renderers, cameras, colliders, animation and
// audio. There is no renderer or sound device here: these keep the state the project sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		private Material myMaterial;
		public bool enabled = true;

		/// <summary>Created on first read.</summary>
		public Material material
		{
			get
			{
				if (myMaterial == null)
					myMaterial = new Material();
				return myMaterial;
			}
		}
	}

	public class Camera : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	public enum WrapMode
	{
		Default,
		Once,
		Loop,
		PingPong,
		ClampForever
	}

	/// <summary>The project ships no animation art: every clip is a blank placeholder of length 0.</summary>
	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private string playing;

		/// <summary>The clip's state, made on first use.</summary>
		public AnimationState this[string clipName]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(clipName, out state))
				{
					state = new AnimationState { name = clipName };
					states[clipName] = state;
				}
				return state;
			}
		}

		public void Play(string clipName)
		{
			playing = this[clipName].name;
		}

		public void CrossFade(string clipName)
		{
			Play(clipName);
		}

		public bool IsPlaying(string clipName)
		{
			return playing == clipName;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		private bool playing;
		private float startedAt;

		/// <summary>A clip that does not loop stops once its length has played.</summary>
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.time - startedAt < clip.length / pitch); }
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}
}
