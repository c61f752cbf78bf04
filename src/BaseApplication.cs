using System;
using System.Collections.Generic;

/// <summary>
/// The app's modules, registered at start and found by their type.
/// </summary>
public class BaseApplication
{
	static readonly Dictionary<Type, object> modules = new Dictionary<Type, object>();

	// Registering null removes the module of that type.
	public static void RegisterModule<T>(T pModule) where T : class
	{
		modules[typeof(T)] = pModule;
	}

	public static bool GetModule<T>(out T pModule) where T : class
	{
		object module;
		modules.TryGetValue(typeof(T), out module);
		pModule = module as T;
		return pModule != null;
	}
}
