using UnityEngine;


namespace Base
{
	/// <summary>
	/// Sound singleton. Sounds play on AudioSources of their emitter objects and the music on the
	/// manager's own source. While muted every sound starts muted; the music is faded out and in.
	/// </summary>
	public class BaseSoundManager<T> : BaseSingleton<T> where T : BaseSoundManager<T>
	{
		/// <summary>
		/// Seconds a MuteMaster change that is not immediate takes to fade the music.
		/// </summary>
		public float muteFadeTime = 0.5f;

		bool muted;
		AudioSource music;
		float musicVolume = 1f;
		// Share of musicVolume heard now: 0 when muted, 1 when not, in between while fading.
		float musicLevel = 1f;

		/// <summary>
		/// Mutes or unmutes all sound. Sounds played afterwards follow the new state at once; the
		/// music switches at once when immediate is true and fades otherwise.
		/// </summary>
		public void MuteMaster(bool mute, bool immediate)
		{
			muted = mute;

			if(immediate)
			{
				musicLevel = mute ? 0f : 1f;
				ApplyMusicVolume();
			}
		}

		protected virtual void Update()
		{
			float target = muted ? 0f : 1f;

			if(musicLevel != target)
			{
				musicLevel = muteFadeTime > 0 ? Mathf.MoveTowards(musicLevel, target, Time.unscaledDeltaTime / muteFadeTime) : target;
				ApplyMusicVolume();
			}
		}

		public void PlayMusic(AudioClip clip, float volume, bool loop)
		{
			if(clip == null)
				return;

			if(music == null)
				music = gameObject.AddComponent<AudioSource>();

			musicVolume = volume;
			music.clip = clip;
			music.loop = loop;
			ApplyMusicVolume();
			music.Play();
		}

		/// <summary>
		/// Plays clip once on the emitter's AudioSource (added when missing), over whatever that
		/// source is playing.
		/// </summary>
		public void PlayOneShotSound(GameObject emitter, AudioClip clip, float volume)
		{
			if(clip == null)
				return;

			AudioSource source = SourceOf(emitter);
			source.mute = muted;
			source.PlayOneShot(clip, volume);
		}

		/// <summary>
		/// Plays clip as the emitter source's own clip, replacing what it played.
		/// </summary>
		public void PlaySound(GameObject emitter, AudioClip clip, float volume, bool loop)
		{
			if(clip == null)
				return;

			AudioSource source = SourceOf(emitter);
			source.mute = muted;
			source.clip = clip;
			source.volume = volume;
			source.loop = loop;
			source.Play();
		}

		void ApplyMusicVolume()
		{
			if(music != null)
			{
				music.volume = musicVolume * musicLevel;
				music.mute = musicLevel <= 0;
			}
		}

		AudioSource SourceOf(GameObject emitter)
		{
			GameObject go = emitter != null ? emitter : gameObject;

			// The music source is kept for the music.
			foreach(AudioSource source in go.GetComponents<AudioSource>())
			{
				if(source != music)
					return source;
			}

			return go.AddComponent<AudioSource>();
		}
	}
}
