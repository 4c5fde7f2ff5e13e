// Stand-in for the Google Analytics Unity plugin (v4): hit builders for screen views and events,
// and a tracker that reports every hit it is sent under "[Analytics]",
// e.g. "[Analytics] screen Top {1=android, 2=production}" or
// "[Analytics] event AdEvent/Banner/Loaded/0 {1=android}". Parts left null are omitted.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4
{
	static GoogleAnalyticsV4 tracker;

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
		send ("screen " + builder.screenName + builder.Dimensions);
	}

	public void LogEvent (EventHitBuilder builder)
	{
		LogEvent (builder.category, builder.action, builder.label, builder.value, builder.Dimensions);
	}

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value, string dimensions = "")
	{
		send ("event " + string.Join ("/", new[] { eventCategory, eventAction, eventLabel, value.ToString () }.Where (p => p != null)) + dimensions);
	}

	void send (string hit)
	{
		Debug.Log ("[Analytics] " + hit);
	}
}

/// <summary>Custom dimensions, which every kind of hit can carry.</summary>
public class HitBuilder<T> where T : HitBuilder<T>
{
	readonly SortedDictionary<int, string> customDimensions = new SortedDictionary<int, string> ();

	public T SetCustomDimension (int dimensionNumber, string value)
	{
		customDimensions [dimensionNumber] = value;
		return (T)this;
	}

	internal string Dimensions {
		get { return customDimensions.Count == 0 ? "" : " {" + string.Join (", ", customDimensions.Select (p => p.Key + "=" + p.Value)) + "}"; }
	}
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
	internal string screenName;

	public AppViewHitBuilder SetScreenName (string screenName)
	{
		this.screenName = screenName;
		return this;
	}
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
	internal string category, action, label;
	internal long value;

	public EventHitBuilder SetEventCategory (string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction (string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel (string eventLabel)
	{
		label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue (long eventValue)
	{
		value = eventValue;
		return this;
	}
}
