/*
 * Keeps touch-look rotation sensitivity, the UISlider on this object and the saved "rotation"
 * preference in step, applying one value to both the X and Y axes.
 */
using UnityEngine;

public class setJoystickSensitivity : MonoBehaviour
{
	public vp_UITouchLook myTouchLook;

	void Start ()
	{
		if (PlayerPrefs.HasKey ("rotation")) {
			myTouchLook.RotationSensitivity.x = PlayerPrefs.GetFloat ("rotation");
			myTouchLook.RotationSensitivity.y = PlayerPrefs.GetFloat ("rotation");
			GetComponent<UISlider> ().value = PlayerPrefs.GetFloat ("rotation");
		} else {
			// With no saved value, 0.3 is applied and stored first, so the slider then reads the
			// same value back.
			myTouchLook.RotationSensitivity.x = 0.3f;
			myTouchLook.RotationSensitivity.y = 0.3f;
			PlayerPrefs.SetFloat ("rotation", 0.3f);
			GetComponent<UISlider> ().value = PlayerPrefs.GetFloat ("rotation");
		}
	}

	public void changeRotationValue ()
	{
		myTouchLook.RotationSensitivity.x = GetComponent<UISlider> ().value;
		myTouchLook.RotationSensitivity.y = GetComponent<UISlider> ().value;
		PlayerPrefs.SetFloat ("rotation", GetComponent<UISlider> ().value);
	}
}
