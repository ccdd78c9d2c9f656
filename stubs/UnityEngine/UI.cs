// Stand-in for Unity's UI (UnityEngine.UI) and the EventSystems namespace that MenuButton names.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string content;

        public string text
        {
            get => content;
            set => content = Engine.Change(content, value, name, "text " + value);
        }
    }

    public class Image : MonoBehaviour { }

    /// <summary>A plain value: nothing clamps it.</summary>
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems { }
