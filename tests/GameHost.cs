using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts like a fresh launch: a fresh engine, the game's and the stand-ins' statics back
/// to their first values, its own data folder (PlayerPrefs, saved games), and the example's scenes.
/// </summary>
public static class GameHost
{
	static readonly Type[] s_staticTypes = typeof(GameSystem).Assembly.GetTypes()
		.Concat(typeof(Prime31.GoogleIAB).Assembly.GetTypes().Where(t => t.Namespace != "UnityEngine" || t.Name == "AndroidDevice" || t.Name == "Social"))
		.Where(t => !t.ContainsGenericParameters)
		.Concat(typeof(GameSystem).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(MonoSingleton<>)).Select(t => t.BaseType))
		.ToArray();

	public static void Fresh(string dataFolder = null)
	{
		EngineHost.Reset();
		resetStatics();
		EngineHost.DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
		Scenes.Register();
	}

	// a start as the player sees it: scene 0 up to the main menu, settled
	public static void StartToMainMenu(string dataFolder = null)
	{
		Fresh(dataFolder);
		RunStartToMainMenu();
	}

	// scene 0 loaded and run until the main menu is up and settled
	public static void RunStartToMainMenu()
	{
		EngineHost.LoadFirstScene();
		if(!EngineHost.RunUntil(() => Application.loadedLevel == (int)GlobalDefination.Scene.MAIN_MENU && !GameSystem.isChangingScene, 60f))
			throw new Exception("the start did not reach the main menu: level " + Application.loadedLevel + " changing " + GameSystem.isChangingScene);
		EngineHost.RunFor(1.5f);
	}

	public static void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if(target == null)
			throw new Exception("no active object named " + name);
		EngineHost.Tap(target);
		EngineHost.RunFor(0.3f);
	}

	// the first value of every static field, taken once, before any test changed it
	static Dictionary<FieldInfo, object> s_firstValues;

	static void resetStatics()
	{
		if(s_firstValues == null)
		{
			s_firstValues = new Dictionary<FieldInfo, object>();
			foreach(Type type in s_staticTypes)
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach(FieldInfo field in staticFields(type))
					s_firstValues[field] = copyOf(field.GetValue(null));
			}
		}
		foreach(KeyValuePair<FieldInfo, object> first in s_firstValues)
		{
			object value = first.Key.GetValue(null);
			if(first.Key.IsInitOnly)
			{
				if(value is IList && !(value is Array))
					refill((IList)value, (IList)first.Value);
				else if(value is IDictionary)
					refill((IDictionary)value, (IDictionary)first.Value);
				else if(isSet(value))
					refill(value, first.Value);
			}
			else
				first.Key.SetValue(null, copyOf(first.Value));
		}
	}

	static IEnumerable<FieldInfo> staticFields(Type type)
	{
		return type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral);
	}

	// collections are copied so that what a test adds never reaches the next test
	static object copyOf(object value)
	{
		if(value is Array)
			return ((Array)value).Clone();
		if(value is IList)
			return refill((IList)Activator.CreateInstance(value.GetType()), (IList)value);
		if(value is IDictionary)
			return refill((IDictionary)Activator.CreateInstance(value.GetType()), (IDictionary)value);
		if(isSet(value))
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	static bool isSet(object value)
	{
		return value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(HashSet<>);
	}

	static void refill(object targetSet, object sourceSet)
	{
		targetSet.GetType().GetMethod("Clear").Invoke(targetSet, null);
		targetSet.GetType().GetMethod("UnionWith").Invoke(targetSet, new[] { sourceSet });
	}

	static IList refill(IList target, IList source)
	{
		target.Clear();
		foreach(object item in source.Cast<object>().ToList())
			target.Add(item);
		return target;
	}

	static IDictionary refill(IDictionary target, IDictionary source)
	{
		target.Clear();
		foreach(DictionaryEntry entry in source.Cast<DictionaryEntry>().ToList())
			target.Add(entry.Key, entry.Value);
		return target;
	}
}
