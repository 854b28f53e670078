// Stand-in for the first-person kit (UFPS): its timer, touch look, local player and utility, as src/ calls them.
using System.Collections;
using UnityEngine;

public static class vp_Timer
{
	public delegate void Callback();

	public class Handle
	{
		internal int id;
		public void Cancel() => id++;
	}

	// Runs the callback once after the delay in engine time, unless the handle is cancelled or reused first.
	public static void In(float delay, Callback callback, Handle timerHandle = null)
	{
		var handle = timerHandle ?? new Handle();
		Engine.Resume(null, Wait(delay, callback, handle, ++handle.id), 0);
	}

	static IEnumerator Wait(float delay, Callback callback, Handle handle, int id)
	{
		yield return new WaitForSeconds(delay);
		if (handle.id == id) callback();
	}
}

public class vp_UITouchLook : MonoBehaviour
{
	public Vector2 RotationSensitivity;
}

// There is no player body here: the position is kept, and a shake is printed.
public static class vp_LocalPlayer
{
	static Vector3 position;

	public static Vector3 Position
	{
		get => position;
		set
		{
			position = value;
			Debug.Log("Player moved to " + value);
		}
	}

	public static void CameraShake(float strength, AudioClip sound, object source) =>
		Debug.Log("Camera shake " + strength + " with sound " + sound?.name);
}

public static class vp_Utility
{
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		var copy = (GameObject)Object.Instantiate(original, position, rotation);
		copy.SetActive(true);
		return copy;
	}
}

public class vp_UIControl { }

public class vp_Touch { }
