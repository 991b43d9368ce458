// Stand-in for Unity Standard Assets' image effect VignetteAndChromaticAberration: a component that keeps
// the intensity VignetteController sets; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
    }
}
