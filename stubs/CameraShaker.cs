// Stand-in for the camera-shake asset: a component on the main camera that shakes its position, the magnitude
// rising over fadeIn seconds and fading out over fadeOut seconds, then puts the camera back.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        Vector3 rest;
        float magnitude, fadeIn, fadeOut, elapsed = -1f;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (elapsed < 0f)
                rest = transform.position;
            this.magnitude = magnitude;
            fadeIn = fadeInTime;
            fadeOut = fadeOutTime;
            elapsed = 0f;
        }

        void Update()
        {
            if (elapsed < 0f)
                return;
            elapsed += Time.deltaTime;
            if (elapsed >= fadeIn + fadeOut)
            {
                elapsed = -1f;
                transform.position = rest;
                return;
            }
            float strength = magnitude * (elapsed < fadeIn ? elapsed / fadeIn : 1f - (elapsed - fadeIn) / fadeOut);
            transform.position = rest + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * strength;
        }
    }
}
