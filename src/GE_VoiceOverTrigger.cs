/*
 * Plays one voice line chosen by sound id and file name, at most once. The first PlaySound call
 * uses up the chance even when another voice is already playing, in which case nothing is heard.
 */
using UnityEngine;

public class GE_VoiceOverTrigger : GE_BaseLevelObject
{
	public string voiceoverSoundId = string.Empty;
	public string fileName = string.Empty;

	private DSound sound;
	private int fileIndex;

	private bool played;

	void Awake()
	{
		// When the lookup fails, an error is logged and fileIndex stays 0.
		sound = UnitySheetsData.Sound[voiceoverSoundId];
		if (sound == null)
		{
			Debug.LogError("COULD NOT GET SOUND " + voiceoverSoundId);
			return;
		}

		fileIndex = sound.GetIndexOfFileName(fileName);
	}

	public void PlaySound()
	{
		if (played)
		{
			return;
		}

		played = true;

		if (MGSoundManager.instance.voicePlaying)
		{
			return;
		}

		MGSoundManager.instance.PlayVoice(sound, fileIndex);
	}
}
