/*
 * Explicit numbering means that reordering the members does not change any state's integer value.
 */
using UnityEngine;

namespace EZCameraShake {
	/// <summary>
	/// Represents the state of a single camera shake.
	/// </summary>
	public enum CameraShakeState {
		FadingIn    = 0,
		FadingOut   = 1,
		Sustained   = 2,
		Inactive    = 3
	}
}
