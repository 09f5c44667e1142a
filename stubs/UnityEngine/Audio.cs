// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource, AudioListener): nothing is heard; each sound
// played prints one line "[sound] <clip name> <effective volume>" to standard output.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A sound by name only. The host makes them with AudioClip.Create(name).
	/// </summary>
	public class AudioClip : Object
	{
		public static AudioClip Create(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}

		public override string ToString()
		{
			return name + " (UnityEngine.AudioClip)";
		}
	}

	/// <summary>
	/// The listener on the camera; it changes nothing here (Unity's AudioListener.volume stays 1).
	/// </summary>
	public class AudioListener : Behaviour
	{
	}

	/// <summary>
	/// Play and PlayOneShot print the sound line when the source is enabled on an active GameObject and has a clip.
	/// The printed volume is volume * volumeScale, or 0 while the source is muted.
	/// With a clip, the source plays each time it becomes active and enabled (Unity's playOnAwake, always on here).
	/// </summary>
	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip clipValue;

		[SerializeField]
		float volumeValue = 1f;

		[SerializeField]
		bool muteValue;

		[SerializeField]
		bool loopValue;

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

		public void Play()
		{
			if (clipValue == null || !isActiveAndEnabled)
			{
				return;
			}
			Report(clipValue, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			Report(clip, volumeScale);
		}

		void Report(AudioClip played, float volumeScale)
		{
			float effective = muteValue ? 0f : volumeValue * volumeScale;
			PrintSound(played, effective);
		}

		static void PrintSound(AudioClip played, float effective)
		{
			Console.WriteLine("[sound] " + played.name + " " + effective.ToString("0.##", CultureInfo.InvariantCulture));
		}

		internal override void EngineEnable()
		{
			if (clipValue != null)
			{
				Play();
			}
		}
	}
}
