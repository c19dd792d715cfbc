/*
 * UI hooks that parse the field's text as milliseconds, falling back to 0 when unreadable, and
 * pass that value to Vibration.Vibrate.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationTest : MonoBehaviour
{
    public int VibrationTimeMs;

    public InputField _InputField;

	public void PrepareVibration()
	{
	    Vibration.Prepare();
	}

	public void ValueChanged()
	{
	    if (!int.TryParse(_InputField.text, out VibrationTimeMs))
	        VibrationTimeMs = 0;

        Debug.Log(VibrationTimeMs.ToString());
    }

    public void Vibrate()
	{
	    Vibration.Vibrate(VibrationTimeMs);
	}
}
