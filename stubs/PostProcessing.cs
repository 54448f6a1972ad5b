// Stand-in for Unity's post-processing stack v1 (UnityEngine.PostProcessing): the camera component, the
// profile with its depth-of-field, chromatic-aberration and vignette models, and GraphicsUtils.Destroy.
// Nothing is rendered; the settings are kept for a reader. MaterialFactory of the stack lives in src/.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public VignetteModel vignette = new VignetteModel();
    }

    public class DepthOfFieldModel
    {
        public struct Settings
        {
            public float focusDistance, aperture;
            public bool useCameraFov;
        }
        public Settings settings { get; set; }
    }

    public class ChromaticAberrationModel
    {
        public struct Settings
        {
            public float intensity;
        }
        public Settings settings { get; set; }
    }

    public class VignetteModel
    {
        public struct Settings
        {
            public Color color;
            public Vector2 center;
            public float intensity, smoothness, roundness;
            public bool rounded;
        }
        public Settings settings { get; set; }
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
