// Voice lines the robots' antics trigger (dancing, riding on another bot, ...): each plays once per game, when no other voice is playing.
public class AudioTriggerManager {

	private static AudioTriggerManager _instance = new AudioTriggerManager();
	public static AudioTriggerManager Instance { get { return _instance; } }

	public AudioTrigger dancing = new AudioTrigger("DS_dancing");
	public AudioTrigger carryMe = new AudioTrigger("DS_carryMe");
	public AudioTrigger explode = new AudioTrigger("DS_explode");
	public AudioTrigger killSelf = new AudioTrigger("DS_killSelf");
	public AudioTrigger pushblock = new AudioTrigger("DS_pushblock");
	public AudioTrigger teleport = new AudioTrigger("DS_teleport");

	public void Init() {
		foreach (AudioTrigger trigger in new AudioTrigger[] { dancing, carryMe, explode, killSelf, pushblock, teleport }) {
			trigger.played = false;
		}
	}

	public class AudioTrigger {
		public string soundId;
		public bool played;

		public AudioTrigger(string inSoundId) {
			soundId = inSoundId;
		}

		public void TryPlay() {
			if (played || MGSoundManager.instance.voicePlaying) {
				return;
			}
			played = true;
			MGSoundManager.instance.PlayVoice(soundId);
		}
	}
}
