// The start: plays the engine's and the device's part. It builds the game's first scene, then
// reads one call a line from standard input, "<Type> <member> [argument]", until its end.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

	public static void Main()
	{
		BuildScene();
		Run(Console.In);
	}

	// The first scene, as the Unity project builds it: one GameObject a controller, then a frame.
	public static void BuildScene()
	{
		new GameObject("RootViewController").AddComponent<RootViewController>();
		new GameObject("SDKRootController").AddComponent<SDKRootController>();
		new GameObject("MTSDKController").AddComponent<MTSDKController>();
		new GameObject("MtScreenShoot").AddComponent<MtScreenShoot>();
		Engine.RunFrames(1);
	}

	// Each line calls a member of a class of the scripts, then two seconds of game time run.
	public static void Run(TextReader input)
	{
		for (string line; (line = input.ReadLine()) != null;)
		{
			if (string.IsNullOrWhiteSpace(line)) continue;
			try
			{
				Call(line.Split(' ', 3));
			}
			catch (Exception e)
			{
				Console.WriteLine($"error: {line}: {(e as TargetInvocationException)?.InnerException.Message ?? e.Message}");
			}
			Engine.RunFrames((int)(2 / Engine.FrameTime));
		}
	}

	static void Call(string[] words)
	{
		var type = typeof(RootViewController).Assembly.GetType(words[0]) ?? throw new ArgumentException("no such type");
		if (words.Length < 2) throw new ArgumentException("no member");
		var target = Object.FindObjectOfType(type);
		var property = type.GetProperty(words[1], All);
		if (property != null)
		{
			if (words.Length > 2) property.SetValue(target, Convert.ChangeType(words[2], property.PropertyType));
			else Console.WriteLine($"= {property.GetValue(target)}");
			return;
		}
		var method = type.GetMethod(words[1], All) ?? throw new ArgumentException("no such member");
		var parameters = method.GetParameters();
		var parts = words.Length > 2 ? words[2].Split(' ', parameters.Length) : new string[0];
		var args = new object[parts.Length];
		for (int i = 0; i < parts.Length; i++) args[i] = Convert.ChangeType(parts[i], parameters[i].ParameterType);
		var result = method.Invoke(target, args);
		if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
		else if (method.ReturnType != typeof(void)) Console.WriteLine($"= {result}");
	}
}
