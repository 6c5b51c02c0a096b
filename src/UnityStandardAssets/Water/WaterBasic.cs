/*
 * Scrolls a water material's waves by writing a time-based offset into its shared material every
 * frame, in the editor too.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            var renderer = GetComponent<Renderer>();
            if (!renderer)
                return;

            var sharedMaterial = renderer.sharedMaterial;
            if (!sharedMaterial)
                return;

            var waveSpeed = sharedMaterial.GetVector("WaveSpeed");
            var waveScale = sharedMaterial.GetFloat("_WaveScale");
            // The offset grows as WaveSpeed × (time/20 × _WaveScale).
            var t = Time.time/20;
            var offsetClamped = waveSpeed * (t * waveScale);
            // Each component is wrapped into 0..1; for example, speed x 2, scale 0.5 and time 40
            // give 2, which wraps to 0.
            var offsetVector = new Vector4(Mathf.Repeat(offsetClamped.x, 1), Mathf.Repeat(offsetClamped.y, 1),
                Mathf.Repeat(offsetClamped.z, 1), Mathf.Repeat(offsetClamped.w, 1));
            sharedMaterial.SetVector("_WaveOffset", offsetVector);
        }
    }
}
