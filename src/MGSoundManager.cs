/*
 * Caches and plays sound effects, one music track and voiceover clips through AudioSources added
 * to its own GameObject, and the static accessor returns the most recently initialized instance.
 * Clips load lazily from Resources on first lookup and are stored by clip name in a dictionary and
 * a list. Each frame, Update advances one-shot timers, stops attached loops whose objects are
 * gone, and steps fade and delay routines until their flags clear. It also eases music volume
 * toward the user setting times a ducking factor, and clears the voiceover once it ends unpaused.
 * init must run before any lookup, because the collections are created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MGSoundManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in init, so it stays null until some instance has initialized.
	/// </summary>
	private static MGSoundManager _instance;

	/// <summary>
	/// Guards init so that Start and an explicit call do not both add AudioSources and reset the
	/// collections.
	/// </summary>
	private bool _didInit = false;
	/// <summary>
	/// Keyed by the loaded clip's name; the same objects also sit in _soundList so that Update can
	/// walk them by index.
	/// </summary>
	private Dictionary<string, MGSoundObj> _soundDictionary;
	private List<MGSoundObj> _soundList;
	/// <summary>
	/// Shared by every voiceover MGSoundObj; LoadSound hands out this one source instead of adding
	/// a new one.
	/// </summary>
	private AudioSource voSource;
	private float _sfxVol = 1.0f;

	private float _musicVol = 1.0f;

	private List<MGSoundObj> _activeLoops;
	private List<MGSoundObj> _activeSoundsWithRoutine;
	private AudioSource _musicSource;
	
	/// <summary>
	/// Empty means no music is set; setMusic and the sfxVol setter compare sound names against it.
	/// </summary>
	private string _currentMusic = string.Empty;
	/// <summary>
	/// Counts up once per Update; going past 1000 resets it to 0.
	/// </summary>
	public int frameID = 0;

	private string soundDirectory;
	private string voDirectory;
	public MGSoundObj currentVoiceObj;
	/// <summary>
	/// Multiplier on the music target volume: 0.2 while a voice clip plays, 1 otherwise.
	/// </summary>
	float musicVolFadeAmount = 1f;
	/// <summary>
	/// Lets Update tell a paused voice from one that finished, so a paused clip is not cleared.
	/// </summary>
	bool voicePaused;
	public float timeSinceLastPlay;

	/// <summary>
	/// Reports false while the voice is paused, since a paused source is not playing.
	/// </summary>
	public bool voicePlaying
	{
		get
		{
			if (currentVoiceObj != null && currentVoiceObj.aSource.isPlaying)
			{
				return true;
			}
			return false;
		}
	}

	void Start()
	{
		init();
	}

	public void init()
	{
		if (_didInit == true)
			return;

		_didInit = true;

		_musicSource = gameObject.AddComponent<AudioSource>();

		_instance = this;
		_activeLoops = new List<MGSoundObj>();
		_activeSoundsWithRoutine = new List<MGSoundObj>();
		_soundDictionary = new Dictionary<string, MGSoundObj>();
		_soundList = new List<MGSoundObj>();

		voSource = gameObject.AddComponent<AudioSource>();

		// With no primary user, both volumes keep their 1.0 field defaults.
		if (UserDataManager.PrimaryUser != null)
		{
			_sfxVol = UserDataManager.PrimaryUser.GetFloat("sfxVol", 0.5f);
			_musicVol = UserDataManager.PrimaryUser.GetFloat("musicVol", 0.5f);
		}
	}

	public float sfxVol
	{
		get { return _sfxVol; }
		set
		{
			// Rescales every cached sound except the entry named like the current music, e.g. a
			// sound at volume 0.8 with a new sfxVol of 0.5 gets a source volume of 0.4.
			if (_sfxVol != value)
			{
				foreach (KeyValuePair<string, MGSoundObj> pair in _soundDictionary)
				{
					MGSoundObj mgSoundObj = pair.Value;
					if (mgSoundObj.soundName != _currentMusic)
					{
						mgSoundObj.aSource.volume = mgSoundObj.volume * value;
					}
				}
			}

			_sfxVol = value;
		}
	}

	public float musicVol
	{
		get { return _musicVol; }
		set
		{
			// ChangeMusicVolume may also stop or restart the music source, depending on the new
			// level.
			if (_musicVol != value)
			{
				ChangeMusicVolume(value);
			}
			_musicVol = value;
		}
	}

	public void SetSoundsDirectories(string soundDir, string voDir)
	{
		soundDirectory = soundDir;
		voDirectory = voDir;
	}

	/// <summary>
	/// Builds the path as directory + "/" + fileName. Non-voice sounds get their own AudioSource
	/// holding the clip, while voice sounds reuse voSource, whose clip PlayVoice sets. A clip name
	/// already cached is not added again.
	/// </summary>
	private MGSoundObj LoadSound(string fileName, bool isVO)
	{
		AudioClip newClip;

		if (isVO)
		{
			newClip = Resources.Load<AudioClip>(voDirectory + "/" + fileName);
		}
		else
		{
			newClip = Resources.Load<AudioClip>(soundDirectory + "/" + fileName);
		}

		if (newClip == null)
		{
			Debug.LogWarning("COULD NOT LOAD AUDIOCLIP " + fileName);
			return null;
		}

		AudioSource asrc;
		if (isVO)
		{
			asrc = voSource;
		}
		else
		{
			asrc = gameObject.AddComponent<AudioSource>();
			asrc.clip = newClip;
		}

		MGSoundObj tempSoundObj = new MGSoundObj();
		tempSoundObj.aSource = asrc;
		tempSoundObj.aClip = newClip;
		tempSoundObj.soundName = newClip.name;

		if (!_soundDictionary.ContainsKey(newClip.name))
		{
			_soundDictionary.Add(newClip.name, tempSoundObj);
			_soundList.Add(tempSoundObj);
		}

		return tempSoundObj;
	}

	public static MGSoundManager instance
	{
		get { return _instance; }
	}

	public void fadeSoundToTargetVol(string inSoundName, float inTargetVol, float inFadeLength)
	{
		fadeSoundToTargetVol(getSoundObjByName(inSoundName), inTargetVol, inFadeLength);
	}

	/// <summary>
	/// Starts the fade from the current logical volume with progress reset; runRoutine then moves
	/// it along each frame.
	/// </summary>
	public void fadeSoundToTargetVol(MGSoundObj inSound, float inTargetVol, float inFadeLength)
	{
		if (inSound != null)
		{
			inSound.currentRoutine |= SND_ROUTINE.fade;
			inSound.fadeLength = inFadeLength;
			inSound.targetVolume = inTargetVol;
			inSound.fromVolume = inSound.volume;
			inSound.fadeCurrent = 0f;

			if (!_activeSoundsWithRoutine.Contains(inSound))
			{
				_activeSoundsWithRoutine.Add(inSound);
			}
		}
	}

	public void delaySound(string inSoundName, float delay, bool playAfterDelay)
	{
		delaySound(getSoundObjByName(inSoundName), delay, playAfterDelay);
	}

	/// <summary>
	/// With playAfterDelay the source is muted at once; when the delay runs out, runRoutine
	/// restores the volume and restarts the clip from time 0. Otherwise it stops the clip.
	/// </summary>
	public void delaySound(MGSoundObj inSound, float delay, bool playAfterDelay)
	{
		if (inSound != null)
		{
			inSound.currentRoutine |= SND_ROUTINE.delay;
			inSound.currentDelay = delay;
			inSound.playAfterDelay = playAfterDelay;

			if (playAfterDelay)
				inSound.aSource.volume = 0f;

			if (!_activeSoundsWithRoutine.Contains(inSound))
			{
				_activeSoundsWithRoutine.Add(inSound);
			}
		}
	}


	/// <summary>
	/// A cache hit ignores isVO, which only chooses the directory on the first load.
	/// </summary>
	public MGSoundObj getSoundObjByName(string soundName, bool isVO = false)
	{
		if (_soundDictionary.ContainsKey(soundName))
		{
			return _soundDictionary[soundName];
		}

		MGSoundObj newSound = LoadSound(soundName, isVO);

		if (newSound != null)
		{
			return newSound;
		}

		Debug.LogWarning("couldn't find sound named: " + soundName);
		return null;
	}

	// just stops the sound with this name.
	public void stopSoundByName(string inName)
	{
		if (_soundDictionary.ContainsKey(inName))
		{
			stopSound(_soundDictionary[inName]);
		}
	}

	/// <summary>
	/// Loop attachments are cleared only if the sound was registered as an active loop.
	/// </summary>
	public void stopSound(MGSoundObj inSound)
	{
		if (_activeLoops.Contains(inSound))
		{
			_activeLoops.Remove(inSound);
			inSound.loopAttachments.Clear();
		}

		inSound.aSource.Stop();
	}


	/// <summary>
	/// Asking for the current name returns early. Music plays on _musicSource from the "music/"
	/// folder, and the old clip is unloaded only if it was still playing. Update then eases the
	/// volume from here.
	/// </summary>
	public void setMusic(string inMusic, bool doLoop = true)
	{
		Debug.Log("SET MUSIC " + inMusic);
		if (_currentMusic == inMusic) return;

		if (_currentMusic != string.Empty)
		{
			stopSoundByName(_currentMusic);
		}

		_currentMusic = inMusic;

		if (_musicSource.isPlaying)
			Resources.UnloadAsset(_musicSource.clip);

		_musicSource.clip = Resources.Load("music/" + inMusic) as AudioClip;

		_musicSource.volume = _musicVol;
		_musicSource.loop = doLoop;
		_musicSource.Play();
	}

	/// <summary>
	/// Resetting the name lets a later setMusic with the same name load it again.
	/// </summary>
	public void stopMusic()
	{
		stopSoundByName(_currentMusic);
		_currentMusic = string.Empty;
	}
		
	/// <summary>
	/// Picks a random variant from the DSound, loads it if needed, and resets pitch before applying
	/// the requested one.
	/// </summary>
	public MGSoundObj playSoundByName(DSound sound, int userId = -1, float inPitch = 1f)
	{
		string soundName = sound.GetRandomSound();

		MGSoundObj soundObj = getSoundObjByName(soundName);
		if (soundObj == null)
		{
			Debug.LogError("### sound not found: " + soundName);
			return null;
		}

		soundObj.aSource.pitch = 1f;
		soundObj.aSource.volume = sound.volume;

		if (inPitch != 1f)
		{
			soundObj.aSource.pitch = inPitch;
		}

		return playSoundObj(soundObj, sound.volume, inPitch);
	}

	/// <summary>
	/// Unlike the DSound overload, this one plays only sounds already cached and never loads; an
	/// empty name returns null without a warning.
	/// </summary>
	public MGSoundObj playSoundByName(string soundName, float inVol = 1.0f, float inPitch = 1.0f)
	{
		if (_soundDictionary.ContainsKey(soundName))
		{
			MGSoundObj soundObj = _soundDictionary[soundName];
			return playSoundObj(soundObj, inVol, inPitch);
		}

		if (soundName.Length > 0)
		{
			Debug.LogWarning("could not find sound named: " + soundName);
		}

		return null;
	}

	public MGSoundObj playOneShot(MGSoundObj soundObj, float inVol = 1.0f, float inPitch = 1.0f)
	{
		// Throttles repeats: a second call in the same frame finds the timer at 0, below the 0.02
		// s default, and is skipped.
		if (soundObj.oneShotTimer >= soundObj.minTimeBetweenOneShots)
		{
			soundObj.aSource.pitch = inPitch;
			soundObj.aSource.PlayOneShot(soundObj.aClip, inVol);
			soundObj.oneShotTimer = 0f;
		}

		return soundObj;
	}

	public MGSoundObj playSoundObj(MGSoundObj soundObj, float inVol = 1.0f, float inPitch = 1.0f)
	{
		// Sounds flagged stopIfVoicePlaying are skipped entirely while a voice clip plays, and the
		// object is returned unchanged.
		if (DSound.GetSoundOfFile(soundObj.aClip.name).stopIfVoicePlaying && voicePlaying) {
			return soundObj;
		}

		soundObj.volume = inVol;
		soundObj.aSource.pitch = inPitch;
		// The source volume is the per-sound volume times the global sfx volume.
		soundObj.aSource.volume = soundObj.volume * _sfxVol;
		soundObj.aSource.Play();
	
		return soundObj;
	}

	public void ChangeMusicVolume(float newVolume)
	{
		if (_musicVol != newVolume)
		{
			// Values below 0.05 stop the music source and higher ones restart it, e.g. 0.03 stops
			// it and 0.4 resumes it.
			_musicVol = Mathf.Clamp01(newVolume);

			if (_musicSource != null)
			{
				_musicSource.volume = _musicVol;

				if (_musicVol < 0.05f)
				{
					if (_musicSource.isPlaying)
					{
						_musicSource.Stop();
					}
				}
				else
				{
					if (!_musicSource.isPlaying)
					{
						_musicSource.Play();
					}
				}
			}
		}
	}

	public bool loopIsActive(string inName)
	{
		for (int l = _activeLoops.Count - 1; l >= 0; l--)
		{
			if (_activeLoops[l].soundName == inName)
				return true;
		}
		return false;
	}

	public MGSoundObj startAttachedLoop(MGBaseObject sourceObj, string loopName, float inVol)
	{
		return startAttachedLoop(sourceObj, getSoundObjByName(loopName), inVol);
	}

	/// <summary>
	/// Unlike attached loops, this loop is not added to _activeLoops, so Update never stops it.
	/// </summary>
	public MGSoundObj startLoop(string loopName, float inVol)
	{
		MGSoundObj loopObj = getSoundObjByName(loopName);
		if (loopObj != null) {
			loopObj.aSource.loop = true;
			if (!loopObj.aSource.isPlaying) playSoundObj(loopObj, inVol);
		}
		return loopObj;
	}

	/// <summary>
	/// Each source object is attached at most once. Playback starts only if the loop is silent, and
	/// Update stops the loop once every attachment compares equal to null.
	/// </summary>
	public MGSoundObj startAttachedLoop(MGBaseObject sourceObj, MGSoundObj loopObj, float inVol)
	{
		if (loopObj == null)
		{
			return loopObj;
		}
		
		if (loopObj.loopAttachments == null) loopObj.loopAttachments = new List<MGBaseObject>();

		if (!loopObj.loopAttachments.Contains(sourceObj)) {
			loopObj.loopAttachments.Add(sourceObj);
			
			if (!loopObj.aSource.isPlaying) {
				loopObj.aSource.loop = true;
				playSoundObj(loopObj, inVol);
			}
			
			if (!_activeLoops.Contains(loopObj)) {
				_activeLoops.Add (loopObj);
			}
		}

		return loopObj;
	}

	public void stopLoopByName(string inName)
	{
		stopSoundByName(inName);

		if (_activeLoops.Count > 0)
		{
			// Walks backwards so that removing an entry does not shift the indexes still to be
			// visited.
			for (int l = _activeLoops.Count - 1; l >= 0; l--)
			{
				if (_activeLoops[l].soundName == inName)
				{
					_activeLoops[l].loopAttachments.Clear();
					if (_activeLoops.Count > l )
						_activeLoops.RemoveAt(l);
				}
			}
		}
	}

	public void setSoundVolByName(string inName, float inVol)
	{
		// Loads the sound if needed and then dereferences it without a null check.
		MGSoundObj soundObj = getSoundObjByName(inName);
		soundObj.volume = inVol;
		soundObj.aSource.volume = soundObj.volume * _sfxVol;
	}

	public void PlayVoice(string voiceSoundId, int soundIndex = -1)
	{
		DSound s = UnitySheetsData.Sound[voiceSoundId];

		if (s == null)
		{
			return;
		}

		PlayVoice(s, soundIndex);
	}

	public void PlayVoice(DSound voiceSound, int soundIndex = -1)
	{
		// An index of -1 picks a random variant; any other value selects that index.
		string sound = soundIndex == -1 ? voiceSound.GetRandomSound() : voiceSound.GetSoundAtIndex(soundIndex);

		if (string.IsNullOrEmpty(sound))
		{
			return;
		}

		// The previous voice is stopped first, because every voice object shares voSource.
		StopVoice();

		currentVoiceObj = getSoundObjByName(sound, true);

		if (currentVoiceObj == null)
		{
			Debug.Log("Could not get sound object for " + sound);
			return;
		} 

		voSource.clip = currentVoiceObj.aClip;
		voicePaused = false;
		Debug.Log("Playing voiceover clip: " + currentVoiceObj.soundName);
		// Narration volume is taken from GE_Settings and is not scaled by sfxVol.
		currentVoiceObj.volume = GE_Settings.narrationVol;
		currentVoiceObj.aSource.volume = GE_Settings.narrationVol;
		currentVoiceObj.aSource.Play();
		// Ducks music to 20% of its setting for as long as the voice lasts.
		musicVolFadeAmount = .2f;
	}

	public void PauseVoice()
	{
		if (currentVoiceObj != null)
		{
			voicePaused = true;
			currentVoiceObj.aSource.Pause();
		}
	}

	public void UnPauseVoice()
	{
		if (currentVoiceObj != null)
		{
			voicePaused = false;
			currentVoiceObj.aSource.Play();
		}
	}

	public void StopVoice()
	{
		if (currentVoiceObj != null)
		{
			currentVoiceObj.aSource.Stop();
			currentVoiceObj = null;
		}

		// Restores full music volume; Update eases toward it rather than jumping.
		musicVolFadeAmount = 1;
	}

	void Update()
	{
		frameID++;

		if (frameID > 1000)
		{
			frameID = 0;
		}

		// update last play time for audio batching
		for (int l = 0; l < _soundList.Count; l++)
		{
			_soundList[l].oneShotTimer += Time.deltaTime;
		}

		if (_activeLoops.Count > 0)
		{
			for (int l = _activeLoops.Count - 1; l >= 0; l--)
			{
				MGSoundObj tempObj = _activeLoops[l];
				// Removes attachments that now compare equal to null, iterating backwards so
				// removals are safe.
				for (int i = tempObj.loopAttachments.Count - 1; i >= 0; i--)
				{
					MGBaseObject attachment = tempObj.loopAttachments[i];


					if (attachment == null)
					{
						tempObj.loopAttachments.Remove(attachment);
					}
				}

				if (tempObj.loopAttachments.Count < 1)
				{
					stopSound(tempObj);
					_activeLoops.Remove(tempObj);
				}

				// Also stops a loop that is silent with a zero target and no pending delay.
				if (tempObj.volume == 0 && tempObj.targetVolume == 0 && tempObj.currentDelay <= 0)
				{
					stopSound(tempObj);
					_activeLoops.Remove(tempObj);
	
				}
			}
		}
			
		if (_activeSoundsWithRoutine.Count > 0)
		{
			for (int l = _activeSoundsWithRoutine.Count - 1; l >= 0; l--)
			{
				MGSoundObj tempObj = _activeSoundsWithRoutine[l];
				// runRoutine receives the global sfx volume, which it uses as the scale for the
				// source volume.
				tempObj.runRoutine(_sfxVol);

				if (tempObj.currentRoutine == 0)
				{
					_activeSoundsWithRoutine.Remove(tempObj);
				}
			}
		}


		if (_musicSource != null)
		{
			// Moves the music volume a fraction MGTime.delta20 toward the target each frame, e.g.
			// toward 0.1 when musicVol is 0.5 and a voice is ducking it.
			_musicSource.volume = Mathf.Lerp(_musicSource.volume, _musicVol * musicVolFadeAmount, MGTime.delta20);
		}

		if (currentVoiceObj != null)
		{
			// A clip that ended on its own is cleared, while a paused one is kept.
			if (!currentVoiceObj.aSource.isPlaying)
			{
				if (!voicePaused)
				{
					StopVoice();
				}
			}
		}

		if (currentVoiceObj != null)
		{
			// Reapplied every frame so that a narration volume change takes effect during a clip.
			currentVoiceObj.volume = GE_Settings.narrationVol;
			currentVoiceObj.aSource.volume = GE_Settings.narrationVol;
		}
	}
}


/// <summary>
/// sound can have multiple routines. Each routine will stay on until it is complete.
/// When it is complete, the routine will remove its own flag from the ssoundObject.
/// </summary>
public enum SND_ROUTINE
{
	/// <summary>
	/// Values are bit flags: fade and delay can be set together with |=.
	/// </summary>
	none = 0,
	fade = 1,
	delay = 2
}

/// <summary>
/// Per-clip playback state that the manager shares between lookups, loops, one-shots and the fade
/// or delay routines.
/// </summary>
public class MGSoundObj
{
	public bool isLooping = false;
	public string soundName = string.Empty;
	public AudioClip aClip;
	public AudioSource aSource;
	public List<MGBaseObject> loopAttachments = new List<MGBaseObject>();
	/// <summary>
	/// Seconds that must pass between accepted playOneShot calls.
	/// </summary>
	public float minTimeBetweenOneShots = 0.02f;
	public float oneShotTimer;
	public SND_ROUTINE currentRoutine = SND_ROUTINE.none;

	public float volume = 1f;

	public float targetVolume = 1f;
	public float fromVolume = 1f;
	public float fadeLength = 2f;
	public float fadeCurrent = 0f;

	public float currentDelay = 0;
	public bool playAfterDelay = true;

	public MGBaseObject soundCompleteCallbackObj = null;
	public string soundCompleteCallbackMethodName = null;
	public DSound soundData = null;

	/// <summary>
	/// run routines of the soundObject
	/// </summary>
	public void runRoutine(float parentVolume)
	{
		if (currentRoutine == SND_ROUTINE.none)
			return;

		// routine : delay
		if ((currentRoutine & SND_ROUTINE.delay) == SND_ROUTINE.delay)
		{
			currentDelay -= MGTime.deltaTime;

			// While the delay is pending, the method returns before the fade, so a combined fade
			// starts only after the delay ends.
			if (currentDelay <= 0)
			{
				if (playAfterDelay)
				{
					aSource.volume = volume * parentVolume;
					aSource.time = 0f;
					aSource.Play();
				}
				else
				{
					aSource.Stop();
				}

				// completed delay 
				currentRoutine &= ~SND_ROUTINE.delay;
			}
			else
			{
				// still delaying
				return;
			}
		}

		// routine : fade
		if ((currentRoutine & SND_ROUTINE.fade) == SND_ROUTINE.fade)
		{
			fadeCurrent += MGTime.deltaTime;

			if (fadeCurrent > 0)
			{
				// Linear interpolation with progress clamped to 1, e.g. from 1 to 0 over 2 s gives
				// 0.75 after 0.5 s.
				volume = fromVolume + (targetVolume - fromVolume)*Mathf.Clamp01(fadeCurrent/fadeLength);
			}
			else
			{
				volume = fromVolume;
			}

			aSource.volume = volume * parentVolume;

			// The fade flag clears once elapsed time reaches fadeLength; the manager then drops
			// the sound when no flags remain.
			if (fadeCurrent >= fadeLength)
			{
				currentRoutine &= ~SND_ROUTINE.fade;
			}
		}
	}
}
