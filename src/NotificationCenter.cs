using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Delivers a notification by calling the method named after it on each observer of that name.
/// The method is found by reflection rather than SendMessage, so an observer whose object is
/// inactive still gets it (AdShowController hides itself until ShowTableScreenAd arrives).
/// Destroyed observers are dropped.
/// </summary>
public class NotificationCenter {
	private static NotificationCenter defaultCenter = new NotificationCenter();

	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter {
		get { return defaultCenter; }
	}

	public void AddObserver(Component observer, string name) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) {
			list = new List<Component>();
			observers[name] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public void PostNotification(Component sender, string name) {
		SendMessage(name);
	}

	public void SendMessage(string name) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) {
			return;
		}
		list.RemoveAll(observer => observer == null);
		// A copy, so an observer may add observers while it is called.
		foreach (Component observer in list.ToArray()) {
			MethodInfo method = observer.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method == null) {
				Debug.LogWarning("no method " + name + " on " + observer.GetType().Name);
				continue;
			}
			method.Invoke(observer, null);
		}
	}
}
