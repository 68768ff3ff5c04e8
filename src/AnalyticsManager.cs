/*
 * Forwards game analytics to two SDKs, Flurry and GameAnalytics, through one lazily created shared
 * instance. Initialize configures and starts both SDKs, and the Log methods then send events.
 * LogEvent goes to both services, while the design and progression methods go only to
 * GameAnalytics. Each SDK call sits in its own try/catch that logs the exception, so a failure in
 * one service never reaches the caller or blocks the other.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using FlurrySDK;

public class AnalyticsManager {
	private static AnalyticsManager instance = null;

	/// <summary>
	/// Creates the instance on first access but does not call Initialize, so SDK setup is a
	/// separate call.
	/// </summary>
	public static AnalyticsManager Instance {
		get {
			if (instance == null) {
				UnityEngine.Debug.Log("create new AnalyticsManager()");
				instance = new AnalyticsManager();
			}
			return instance;
		}
	}

	public void Initialize() {
		UnityEngine.Debug.Log("AnalyticsManager.Initialize()");
		string apiKey = "YOUR_FLURRY_API_KEY";

		// Set ahead of Build; for example, a BUILD_VERSION of 42 yields the name "V_42".
		Flurry.SetVersionName("V_" + LoadApp.BUILD_VERSION);
		new Flurry.Builder()
			.WithLogEnabled(true)
			.WithLogLevel(Flurry.LogLevel.VERBOSE)
			.WithCrashReporting(true)
			.WithIncludeBackgroundSessionsInMetrics(true)
			.WithContinueSessionMillis(6000)
			.Build(apiKey);
		GameAnalytics.Initialize();
	}

	public void LogEvent(string name, string[] keyValues = null) {
		UnityEngine.Debug.Log("AnalyticsManager.LogEvent('" + name + "', " + keyValues + ")");
		try {
			// Each entry is split on ':' and only the first two parts are kept: "level:3" becomes
			// level=3, "a:b:c" becomes a=b, and an entry with no colon is skipped. A repeated key
			// makes Dictionary.Add throw, and the catch turns that into a log line. Flurry then
			// gets nothing for that call, while GameAnalytics below still does.
			Dictionary<string, string> nameValuePairs = new Dictionary<string, string>();
			if (keyValues != null) {
				for (int i = 0; i < keyValues.Length; i++) {
					string[] keyValue = keyValues[i].Split(':');
					if (keyValue.Length >= 2) {
						string key = keyValue[0];
						string value = keyValue[1];
						nameValuePairs.Add(key, value);
					}
				}
			}
			Flurry.LogEvent(name, nameValuePairs);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogEvent() Flurry ERROR: " + e.ToString());
		}

		try {
			GameAnalytics.NewDesignEvent(name);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogEvent() GameAnalytics ERROR: " + e.ToString());
		}
	}

	public void LogDesignEvent(string name) {
		UnityEngine.Debug.Log("AnalyticsManager.LogDesignEvent('" + name + "')");
		try {
			GameAnalytics.NewDesignEvent(name);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogDesignEvent() GameAnalytics ERROR: " + e.ToString());
		}
	}

	public void LogProgressionEventStart(string name) {
		UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventStart('" + name + "')");
		try {
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, name);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventStart() GameAnalytics ERROR: " + e.ToString());
		}
	}

	public void LogProgressionEventComplete(string name) {
		UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventComplete('" + name + "')");
		try {
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, name);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventComplete() GameAnalytics ERROR: " + e.ToString());
		}
	}

	public void LogProgressionEventFail(string name) {
		UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventFail('" + name + "')");
		try {
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, name);
		}
		catch (Exception e) {
			UnityEngine.Debug.Log("AnalyticsManager.LogProgressionEventFail() GameAnalytics ERROR: " + e.ToString());
		}
	}
}
