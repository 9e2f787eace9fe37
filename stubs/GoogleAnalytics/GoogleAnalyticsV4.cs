// Stand-in for the Google Analytics V4 Unity plugin (not the real plugin): each hit is logged to
// standard output and nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HitBuilder {
	protected readonly Dictionary<int, string> _dimensions = new Dictionary<int, string>();
	protected readonly Dictionary<int, string> _metrics = new Dictionary<int, string>();
	public void SetCustomDimension(int index, string value) { _dimensions[index] = value; }
	public void SetCustomMetric(int index, string value) { _metrics[index] = value; }
	protected string customFields() {
		return string.Join("", _dimensions.Select(d => " cd" + d.Key + "=" + d.Value)) + string.Join("", _metrics.Select(m => " cm" + m.Key + "=" + m.Value));
	}
}

public class EventHitBuilder : HitBuilder {
	private string _category, _action, _label;
	private long _value;
	/// <summary>
	/// These setters return void, so calls can't be chained; the plugin's builder setters return
	/// the builder for chaining.
	/// </summary>
	public void SetEventCategory(string value) { _category = value; }
	public void SetEventAction(string value) { _action = value; }
	public void SetEventLabel(string value) { _label = value; }
	public void SetEventValue(long value) { _value = value; }
	public override string ToString() { return "event " + _category + "/" + _action + "/" + _label + " value=" + _value + customFields(); }
}

public class AppViewHitBuilder : HitBuilder {
	private string _screenName;
	public void SetScreenName(string value) { _screenName = value; }
	public override string ToString() { return "screen " + _screenName + customFields(); }
}

public class TimingHitBuilder : HitBuilder {
	private string _category, _name, _label;
	private long _interval;
	public void SetTimingCategory(string value) { _category = value; }
	public void SetTimingName(string value) { _name = value; }
	public void SetTimingLabel(string value) { _label = value; }
	public void SetTimingInterval(long value) { _interval = value; }
	public override string ToString() { return "timing " + _category + "/" + _name + "/" + _label + " interval=" + _interval + customFields(); }
}

public class GoogleAnalyticsV4 {
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
	public void LogEvent(EventHitBuilder builder) { log(builder); }
	public void LogScreen(AppViewHitBuilder builder) { log(builder); }
	public void LogTiming(TimingHitBuilder builder) { log(builder); }
	private void log(HitBuilder builder) { Debug.Log("GoogleAnalyticsV4 (stand-in, not sent): " + builder); }
}
