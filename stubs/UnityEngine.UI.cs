// Stand-in for the Unity engine's UI (UnityEngine.UI): only the members that the scripts call.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        /// <summary>
        /// Color starts all zero here, so an Image is not drawn, unlike Unity, whose Image starts
        /// white.
        /// </summary>
        public Sprite sprite;
        public Color color;
    }
}
