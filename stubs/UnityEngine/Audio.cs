// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource, AudioListener): nothing is heard; each sound
// played prints one line "[sound] <clip name> <effective volume>" to standard output.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A sound by name and length only. The host makes them with AudioClip.Create(name) or Create(name, length).
	/// </summary>
	public class AudioClip : Object
	{
		[SerializeField]
		float lengthValue = 1f;

		/// <summary>
		/// Seconds (default 1).
		/// </summary>
		public float length
		{
			get { return lengthValue; }
		}

		public static AudioClip Create(string name)
		{
			return Create(name, 1f);
		}

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.lengthValue = length;
			return clip;
		}

		public override string ToString()
		{
			return name + " (UnityEngine.AudioClip)";
		}
	}

	/// <summary>
	/// Global listener settings: volume (0..1, default 1) scales every sound; pause silences them.
	/// </summary>
	public class AudioListener : Behaviour
	{
		static float volumeValue = 1f;

		public static float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public static bool pause { get; set; }
	}

	/// <summary>
	/// Play and PlayOneShot print the sound line when the source is enabled on an active GameObject and has a clip.
	/// The printed volume is volume * volumeScale * AudioListener.volume, or 0 while the source is muted or
	/// AudioListener.pause is set. Clip lengths run on unscaled time; a looping clip plays until Stop.
	/// With playOnAwake (default true) and a clip, the source plays each time it becomes active and enabled.
	/// </summary>
	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip clipValue;

		[SerializeField]
		float volumeValue = 1f;

		[SerializeField]
		float pitchValue = 1f;

		[SerializeField]
		bool muteValue;

		[SerializeField]
		bool loopValue;

		[SerializeField]
		bool playOnAwakeValue = true;

		// Runtime state (not copied by Instantiate).
		bool playing;
		bool paused;
		float playStartTime;
		float oneShotsUntil = float.NegativeInfinity;

		public AudioClip clip
		{
			get { return clipValue; }
			set { clipValue = value; }
		}

		/// <summary>
		/// 0..1 (default 1).
		/// </summary>
		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return pitchValue; }
			set { pitchValue = value; }
		}

		public bool mute
		{
			get { return muteValue; }
			set { muteValue = value; }
		}

		public bool loop
		{
			get { return loopValue; }
			set { loopValue = value; }
		}

		public bool playOnAwake
		{
			get { return playOnAwakeValue; }
			set { playOnAwakeValue = value; }
		}

		static float Now
		{
			get { return Time.unscaledTime; }
		}

		/// <summary>
		/// True while the clip (or a one-shot) is still sounding and the source is not paused.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (paused)
				{
					return false;
				}
				if (playing && !ReferenceEquals(clipValue, null)
					&& (loopValue || Now < playStartTime + clipValue.length))
				{
					return true;
				}
				return Now < oneShotsUntil;
			}
		}

		public void Play()
		{
			if (clipValue == null || !isActiveAndEnabled)
			{
				return;
			}
			playing = true;
			paused = false;
			playStartTime = Now;
			Report(clipValue, 1f);
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			oneShotsUntil = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (playing)
			{
				paused = true;
			}
		}

		public void UnPause()
		{
			paused = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			oneShotsUntil = Math.Max(oneShotsUntil, Now + clip.length);
			Report(clip, volumeScale);
		}

		/// <summary>
		/// Plays a clip without a source: volume * AudioListener.volume.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
			{
				return;
			}
			PrintSound(clip, AudioListener.pause ? 0f : volume * AudioListener.volume);
		}

		void Report(AudioClip played, float volumeScale)
		{
			float effective = muteValue || AudioListener.pause ? 0f : volumeValue * volumeScale * AudioListener.volume;
			PrintSound(played, effective);
		}

		static void PrintSound(AudioClip played, float effective)
		{
			Console.WriteLine("[sound] " + played.name + " " + effective.ToString("0.##", CultureInfo.InvariantCulture));
		}

		internal override void EngineEnable()
		{
			if (playOnAwakeValue && clipValue != null)
			{
				Play();
			}
		}

		internal override void EngineDisable()
		{
			playing = false;
			paused = false;
			oneShotsUntil = float.NegativeInfinity;
		}
	}
}
