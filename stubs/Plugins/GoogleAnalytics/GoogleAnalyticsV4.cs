// Stand-in for the Google Analytics Unity plugin (v4): hit builders for screen views and events,
// and a tracker that keeps every hit it is sent in Hits and reports it under "[Analytics]",
// e.g. "[Analytics] screen Top {1=android, 2=production}" or
// "[Analytics] event AdEvent/Banner/Loaded/0 {1=android}". Parts left null are omitted.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4
{
	static GoogleAnalyticsV4 tracker;

	/// <summary>The hits sent so far, oldest first, as reported without the "[Analytics] " tag.</summary>
	public readonly List<string> Hits = new List<string> ();

	public static GoogleAnalyticsV4 instance {
		get {
			if (tracker == null) {
				tracker = new GoogleAnalyticsV4 ();
			}
			return tracker;
		}
	}

	public void LogScreen (AppViewHitBuilder builder)
	{
		send ("screen " + builder.GetScreenName () + dimensions (builder.GetCustomDimensions ()));
	}

	public void LogEvent (EventHitBuilder builder)
	{
		send ("event " + eventParts (builder.GetEventCategory (), builder.GetEventAction (), builder.GetEventLabel (), builder.GetEventValue ())
			+ dimensions (builder.GetCustomDimensions ()));
	}

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value)
	{
		send ("event " + eventParts (eventCategory, eventAction, eventLabel, value));
	}

	void send (string hit)
	{
		Hits.Add (hit);
		Debug.Log ("[Analytics] " + hit);
	}

	static string eventParts (string category, string action, string label, long value)
	{
		return string.Join ("/", new[] { category, action, label, value.ToString () }.Where (p => p != null));
	}

	static string dimensions (SortedDictionary<int, string> values)
	{
		if (values.Count == 0) {
			return "";
		}
		return " {" + string.Join (", ", values.Select (p => p.Key + "=" + p.Value)) + "}";
	}
}

public class AppViewHitBuilder
{
	string screenName;
	readonly SortedDictionary<int, string> customDimensions = new SortedDictionary<int, string> ();

	public AppViewHitBuilder SetScreenName (string screenName)
	{
		this.screenName = screenName;
		return this;
	}

	internal string GetScreenName ()
	{
		return screenName;
	}

	public AppViewHitBuilder SetCustomDimension (int dimensionNumber, string value)
	{
		customDimensions [dimensionNumber] = value;
		return this;
	}

	internal SortedDictionary<int, string> GetCustomDimensions ()
	{
		return customDimensions;
	}
}

public class EventHitBuilder
{
	string eventCategory;
	string eventAction;
	string eventLabel;
	long eventValue;
	readonly SortedDictionary<int, string> customDimensions = new SortedDictionary<int, string> ();

	public EventHitBuilder SetEventCategory (string eventCategory)
	{
		this.eventCategory = eventCategory;
		return this;
	}

	internal string GetEventCategory ()
	{
		return eventCategory;
	}

	public EventHitBuilder SetEventAction (string eventAction)
	{
		this.eventAction = eventAction;
		return this;
	}

	internal string GetEventAction ()
	{
		return eventAction;
	}

	public EventHitBuilder SetEventLabel (string eventLabel)
	{
		this.eventLabel = eventLabel;
		return this;
	}

	internal string GetEventLabel ()
	{
		return eventLabel;
	}

	public EventHitBuilder SetEventValue (long eventValue)
	{
		this.eventValue = eventValue;
		return this;
	}

	internal long GetEventValue ()
	{
		return eventValue;
	}

	public EventHitBuilder SetCustomDimension (int dimensionNumber, string value)
	{
		customDimensions [dimensionNumber] = value;
		return this;
	}

	internal SortedDictionary<int, string> GetCustomDimensions ()
	{
		return customDimensions;
	}
}
