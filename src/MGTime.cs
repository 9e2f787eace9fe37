/*
 * Per-frame timing values computed by handleTime, which must run once per frame before they are
 * read. deltaTime is the clamped frame time scaled by timeScale. deltaP expresses it in 60 Hz
 * frames, so a 1/60 second frame gives about 1, and delta50 to delta10 are fractions of it capped
 * at 1. The UI values use unscaled time so they keep running while paused, and fps is averaged
 * over half-second windows.
 */
using System;
using UnityEngine;

public class MGTime {
	public static float deltaTime = 0.016f;
	public static float deltaTimeUnscaled = 0.016f;
	public static float deltaP = 0.016f;
	public static float delta50 = 0.016f;
	public static float delta25 = 0.016f;
	public static float delta20 = 0.016f;
	public static float delta10 = 0.016f;
	public static float deltaTimeUI = 0.016f;
	public static float deltaPUI = 0.016f;
	public static float delta25UI = 0.016f;
	
	private static float updateInterval = 0.5f;
	private static float accum = 0;
	private static int frames = 0;
	private static float timeleft;

	public static float fps { get; private set; }

	public static string fpsToIntString { get { return String.Format ("{0:F0} FPS", fps); } }
	public static string fpsToFloatString { get { return String.Format ("{0:F2} FPS", fps); } }
	
	public static float timeScale = 1f;

	/// <summary>
	/// Keeps the class's own scale slightly above zero, so deltaTime still advances slowly and
	/// handleTime can recover the real frame time from it, while Unity's scaled time stops.
	/// </summary>
	public static void Pause() {
		timeScale = 0.01f;
		Time.timeScale = 0;
	}

	public static void Unpause() {
		timeScale = 1f;
		Time.timeScale = 1f;
	}

	public static void handleTime() {
		float maxDeltaMultiplier = 6f;

		deltaTime = Mathf.Clamp(Time.unscaledDeltaTime, 0, 1.0f) * timeScale;
		// Caps frame time at six 60 Hz frames, about 0.1 seconds, so one long stall cannot produce
		// a huge step.
		if (deltaTime > 0.01666f * maxDeltaMultiplier) {
			deltaTime = 0.01666f * maxDeltaMultiplier;
		}

		float pauseMode = timeScale;
		if (pauseMode > 0) {
			// Simplifies to deltaTime times 60; while paused, deltaTime is already scaled by 0.01,
			// so deltaP is a hundredth of its normal value.
			deltaP = deltaTime * pauseMode / (1f * pauseMode / 60f);
			// Divides the scale back out: with timeScale 0.01 and a real 0.016 second frame,
			// deltaTime is 0.00016 and this gives 0.016.
			deltaTimeUnscaled = deltaTime / pauseMode;
		} else {
			deltaP = 0;
			deltaTimeUnscaled = 1f/Application.targetFrameRate;
		}

		delta50 = 0.5f * deltaP;
		if (delta50>1) delta50 = 1;

		delta25 = 0.25f * deltaP;
		if (delta25>1) delta25 = 1;

		delta20 = 0.2f * deltaP;
		if (delta20>1) delta20 = 1;

		delta10 = 0.1f * deltaP;
		if (delta10>1) delta10 = 1;

		deltaTimeUI = Time.unscaledDeltaTime;
		if (deltaTimeUI > 0.01666f * maxDeltaMultiplier) {
			deltaTimeUI = 0.01666f * maxDeltaMultiplier;
		}

		deltaPUI = deltaTimeUI / 0.016666668f;

		delta25UI = 0.25f * deltaPUI;
		if (delta25UI>1) delta25UI = 1;

		// Counts the window down by scaled frame time and sums Unity's time scale divided by the
		// frame time; when the half-second window ends, fps becomes the mean and the window
		// restarts.
		timeleft -= deltaTime;
		accum += Time.timeScale / deltaTime;
		++frames;

		if (timeleft <= 0.0f) {
			fps = accum / frames;
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
