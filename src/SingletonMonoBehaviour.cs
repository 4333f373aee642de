using UnityEngine;

/// <summary>
/// Gives a MonoBehaviour one shared instance: the live T that FindObjectOfType finds, kept once
/// found. Subclasses destroy every later copy in their own Awake.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
			}
			return instance;
		}
	}
}
