using UnityEngine;

public class TimeSection {

	public float duration;
	public string label = string.Empty;

	public TimeSection () {
	}

}
