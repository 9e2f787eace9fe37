/*
 * Sends Google Analytics events, screen views and timing hits through the GoogleAnalyticsV4
 * singleton, with optional custom dimensions and metrics keyed by index. Each static method builds
 * a fresh hit builder, copies its arguments and any dictionary entries onto it, then logs it.
 * Nothing is sent on XboxOne, PS4 or PS3, or while no GoogleAnalyticsV4 instance exists. The enums
 * give names to those indices, with 0 left as NOTUSED so real entries begin at 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGAnalytics {
    /// <summary>
    /// Cast to int to key the metrics dictionary, e.g. (int)METRICS.TIME is 2.
    /// </summary>
    public enum METRICS : int { NOTUSED=0, DEATHS, TIME }
    /// <summary>
    /// Cast to int to key the dimensions dictionary, e.g. (int)DIMENSIONS.LEVEL is 2.
    /// </summary>
    public enum DIMENSIONS : int { NOTUSED=0, GAMETYPE, LEVEL }
	
    /// <summary>
    /// Does nothing; hits are sent only through the GoogleAnalyticsV4 instance checked in each
    /// method.
    /// </summary>
    public static void init () { }

	public static void trackEvent(string inCategory, string inAction, string inLabel, int inValue, Dictionary<int, string> dimensions=null, Dictionary<int, float> metrics=null) {
		if (Application.platform!=RuntimePlatform.XboxOne&&Application.platform!=RuntimePlatform.PS4&&Application.platform!=RuntimePlatform.PS3) {
			// Returns silently when no tracker exists, so tracking calls may be made before or
			// without analytics being set up.
			if (GoogleAnalyticsV4.instance==null) return;
			EventHitBuilder builder=new EventHitBuilder();
			builder.SetEventCategory(inCategory);
			builder.SetEventAction(inAction);
			builder.SetEventLabel(inLabel);
			builder.SetEventValue(inValue);
			if (dimensions!=null) { foreach (var dimension in dimensions) { builder.SetCustomDimension(dimension.Key, dimension.Value); } }
			// Metric values are formatted with the invariant culture, so 1.5f is sent as "1.5" and
			// never as "1,5" on devices whose locale uses a decimal comma.
			if (metrics!=null) { foreach (var metric in metrics) { builder.SetCustomMetric(metric.Key, metric.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)); } }

			GoogleAnalyticsV4.instance.LogEvent(builder);
		}
	}
	
	/// <summary>
	/// Same as the overload above, but no event value is set on the builder.
	/// </summary>
	public static void trackEvent(string inCategory, string inAction, string inLabel, Dictionary<int, string> dimensions =null, Dictionary<int, float> metrics=null) {
		if (Application.platform!=RuntimePlatform.XboxOne&&Application.platform!=RuntimePlatform.PS4&&Application.platform!=RuntimePlatform.PS3) {
			if (GoogleAnalyticsV4.instance==null) return;
			EventHitBuilder builder=new EventHitBuilder();
			builder.SetEventCategory(inCategory);
			builder.SetEventAction(inAction);
			builder.SetEventLabel(inLabel);
			if (dimensions!=null) { foreach (var dimension in dimensions) { builder.SetCustomDimension(dimension.Key, dimension.Value); } }
			if (metrics!=null) { foreach (var metric in metrics) { builder.SetCustomMetric(metric.Key, metric.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));	} }

			GoogleAnalyticsV4.instance.LogEvent(builder);
		}
	}
	
	public static void trackScreen(string screenName, Dictionary<int, string> dimensions=null, Dictionary<int, float> metrics=null) {
		if (Application.platform!=RuntimePlatform.XboxOne&&Application.platform!=RuntimePlatform.PS4&&Application.platform!=RuntimePlatform.PS3) {
			if (GoogleAnalyticsV4.instance==null) return;
			AppViewHitBuilder builder=new AppViewHitBuilder();
			builder.SetScreenName(screenName);
			if (dimensions !=null) { foreach(var dimension in dimensions) { builder.SetCustomDimension(dimension.Key, dimension.Value); } }
			if (metrics != null) { foreach (var metric in metrics) { builder.SetCustomMetric(metric.Key, metric.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)); } }

			GoogleAnalyticsV4.instance.LogScreen(builder);
		}
	}
	
	public static void trackTiming(string inTimingCategory, string inTimingName, string inTimingLabel, long inTimingInterval, Dictionary<int,string> dimensions=null, Dictionary<int,float> metrics=null) {
		if (Application.platform!=RuntimePlatform.XboxOne&&Application.platform!=RuntimePlatform.PS4&&Application.platform!=RuntimePlatform.PS3) {
			if (GoogleAnalyticsV4.instance==null) return;
			// Timing hits use their own builder and go through LogTiming rather than LogEvent.
			TimingHitBuilder builder=new TimingHitBuilder();
			builder.SetTimingCategory(inTimingCategory);
			builder.SetTimingName(inTimingName);
			builder.SetTimingLabel(inTimingLabel);
			builder.SetTimingInterval(inTimingInterval);
			if (dimensions!=null) { foreach (var dimension in dimensions) { builder.SetCustomDimension(dimension.Key, dimension.Value); } }
			if (metrics != null) { foreach (var metric in metrics) { builder.SetCustomMetric(metric.Key, metric.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)); } }

			GoogleAnalyticsV4.instance.LogTiming(builder);
		}
	}
}
