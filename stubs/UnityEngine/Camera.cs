// Stand-in for Unity: Camera. Renders nothing; keeps its lens and viewport settings and finds the
// main camera.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }

        /// <summary>Viewport in screen fractions; the whole screen by default.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Per-layer far distances (32 layers); 0 keeps farClipPlane.</summary>
        public float[] layerCullDistances { get; set; } = new float[32];

        /// <summary>The first enabled camera on an active object tagged "MainCamera"; failing that, the
        /// first enabled camera on an active object, then the first enabled camera at all.</summary>
        public static Camera mainCamera
        {
            get
            {
                Camera[] cameras = Engine.AllComponents<Camera>().Where(c => c && c.enabled).ToArray();
                return cameras.FirstOrDefault(c => c.gameObject.active && c.gameObject.tag == "MainCamera")
                    ?? cameras.FirstOrDefault(c => c.gameObject.active)
                    ?? cameras.FirstOrDefault();
            }
        }
    }
}
