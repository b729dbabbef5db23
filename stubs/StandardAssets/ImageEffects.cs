// Stand-in for Unity Standard Assets' camera image effect: only the value the game sets. Nothing
// is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float chromaticAberration = 0.2f;
    }
}
