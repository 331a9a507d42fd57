// Stand-in for TextMeshPro (TMPro), part of the Unity engine: only the members that the scripts call.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
