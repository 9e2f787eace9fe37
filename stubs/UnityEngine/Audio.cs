// Stand-in for Unity's UnityEngine (not the real engine): AudioSource, AudioClip, AudioListener – values only, no sound;
// an AudioSource reports isPlaying from Play until the clip's length (scaled by pitch) has passed in Time.time, or while looping.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

	public class AudioClip : Object
	{
		float m_Length = 1f; int m_Frequency = 44100, m_Channels = 2;
		internal void SetPlaceholder(float seconds) { m_Length = seconds; }
		public float length => m_Length;
		public int frequency => m_Frequency;
		public int channels => m_Channels;
		public int samples => (int)(m_Length * m_Frequency);
		public bool loadInBackground => false;
		public bool LoadAudioData() => true;
		public bool UnloadAudioData() => true;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f, m_Channels = channels, m_Frequency = frequency };
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_StartTime, m_PausedAt, m_OneShotEnd = float.NegativeInfinity;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public int priority { get; set; } = 128;
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool ignoreListenerPause { get; set; }
		public AudioClip clip { get => m_Clip; set { if (m_Clip != value) { m_Clip = value; m_Playing = false; m_Paused = false; } } }
		float ClipSeconds(AudioClip c) => c == null ? 0f : c.length / Math.Max(0.01f, Math.Abs(pitch));
		public bool isPlaying
		{
			get
			{
				if (Time.time < m_OneShotEnd) return true;
				if (!m_Playing || m_Paused) return false;
				if (loop) return true;
				if (Time.time - m_StartTime >= ClipSeconds(m_Clip)) { m_Playing = false; return false; }
				return true;
			}
		}
		public float time
		{
			get { if (!m_Playing || m_Clip == null) return 0f; float t = (m_Paused ? m_PausedAt : Time.time) - m_StartTime; t *= Math.Abs(pitch); return loop && m_Clip.length > 0f ? t % m_Clip.length : Math.Min(t, m_Clip.length); }
			set { m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value / Math.Max(0.01f, Math.Abs(pitch)); }
		}
		public int timeSamples { get => m_Clip == null ? 0 : (int)(time * m_Clip.frequency); set { if (m_Clip != null) time = (float)value / m_Clip.frequency; } }
		public void Play() { if (m_Clip == null) return; m_Playing = true; m_Paused = false; m_StartTime = Time.time; }
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) { if (m_Clip == null) return; m_Playing = true; m_Paused = false; m_StartTime = Time.time + delay; }
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + ClipSeconds(c)); }
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = float.NegativeInfinity; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_StartTime += Time.time - m_PausedAt; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
