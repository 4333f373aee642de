using System;
using UnityEngine;

/// <summary>
/// Attribute for adding a button to the Inspector.
///
/// Attributes are metadata annotations for values in your code.
/// You typically use the Button attribute on a MonoBehaviour if you want
/// to call methods from the Unity editor.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
	/// <summary>
	/// Method name to call when the button is clicked in the inspector.
	/// </summary>
	public string Function
	{
		get;
		private set;
	}

	/// <summary>
	/// Name of the button in the inspector.
	/// </summary>
	public string Name
	{
		get;
		private set;
	}

	/// <summary>
	/// Extra arguments stored with the button, in the order given to the constructor.
	/// </summary>
	public object[] Parameters
	{
		get;
		private set;
	}

	/// <summary>
	/// A method can carry several buttons because AllowMultiple is true.
	/// </summary>
	public ButtonAttribute(string function, string name, params object[] parameters)
	{
		Function = function;
		Name = name;
		Parameters = parameters;
	}
}
