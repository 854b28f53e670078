// Stand-in for NotificationCenter: observers are called by the method of the notification's name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NotificationCenter
{
	public static readonly NotificationCenter DefaultCenter = new NotificationCenter();
	readonly List<(Component observer, string name)> observers = new List<(Component, string)>();

	public void AddObserver(Component observer, string name) => observers.Add((observer, name));

	public void PostNotification(Component sender, string name)
	{
		observers.RemoveAll(o => o.observer.gameObject.destroyed);
		foreach (var o in observers.Where(o => o.name == name).ToList()) Engine.Call(o.observer, name);
	}
}
