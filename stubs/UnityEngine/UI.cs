// Stand-in for the engine's UI components (UnityEngine.UI), which hold their values and draw
// nothing. Not the engine itself.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Scrollbar : MonoBehaviour
    {
    }
}
