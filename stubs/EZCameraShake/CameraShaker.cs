// Stand-in for the EZ Camera Shake asset's CameraShaker: each shake fades in, then out, and moves
// its object's local position by the sum of the live shakes; at rest when all are done.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        /// <summary>World units of offset for each unit of magnitude.</summary>
        public float PositionInfluence = 0.15f;

        private class Shake
        {
            public float Magnitude, Roughness, FadeInTime, FadeOutTime, Fade, Tick;
            public CameraShakeState State = CameraShakeState.FadingIn;
        }

        private readonly List<Shake> _shakes = new List<Shake>();
        private Vector3 _restPosition;

        private void Awake()
        {
            Instance = this;
            _restPosition = transform.localPosition;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            _shakes.Add(new Shake { Magnitude = magnitude, Roughness = roughness, FadeInTime = fadeInTime, FadeOutTime = fadeOutTime, Tick = Random.Range(0f, 100f) });
        }

        private void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (Shake shake in _shakes)
            {
                Advance(shake, Time.deltaTime);
                shake.Tick += Time.deltaTime * shake.Roughness;
                offset += new Vector3(Mathf.Sin(shake.Tick * 7.3f), Mathf.Sin(shake.Tick * 5.1f + 1.7f), 0) * (shake.Magnitude * shake.Fade * PositionInfluence);
            }
            _shakes.RemoveAll(s => s.State == CameraShakeState.Inactive);
            transform.localPosition = _restPosition + offset;
        }

        /// <summary>A shake made by ShakeOnce is sustained for no time: it fades out once faded in.</summary>
        private static void Advance(Shake shake, float dt)
        {
            if (shake.State == CameraShakeState.FadingIn)
            {
                shake.Fade = shake.FadeInTime > 0 ? shake.Fade + dt / shake.FadeInTime : 1;
                if (shake.Fade >= 1) { shake.Fade = 1; shake.State = CameraShakeState.Sustained; }
            }
            else if (shake.State == CameraShakeState.Sustained)
            {
                shake.State = CameraShakeState.FadingOut;
            }
            else if (shake.State == CameraShakeState.FadingOut)
            {
                shake.Fade = shake.FadeOutTime > 0 ? shake.Fade - dt / shake.FadeOutTime : 0;
                if (shake.Fade <= 0) { shake.Fade = 0; shake.State = CameraShakeState.Inactive; }
            }
        }
    }
}
