/*
 * Keeps one lazily created instance per type in a static map: Get creates it on first request,
 * Reset drops one type and ResetAll drops them all.
 */
using System;
using System.Collections.Generic;

public class Singleton
{
	private static Dictionary<Type, object> instances = new Dictionary<Type, object>();

	public static T Get<T>()
	{
		Type key = typeof(T);
		if (!instances.ContainsKey(key))
		{
			// Activator.CreateInstance needs a public parameterless constructor on T.
			instances.Add(key, Activator.CreateInstance(key));
		}
		return (T)instances[key];
	}

	public static void Reset<T>()
	{
		Type key = typeof(T);
		if (instances.ContainsKey(key))
		{
			instances.Remove(key);
		}
	}

	public static void ResetAll()
	{
		// Earlier instances are released, so the next Get creates fresh ones.
		instances = new Dictionary<Type, object>();
	}
}
