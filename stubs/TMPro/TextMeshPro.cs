// Stands in for TextMesh Pro (TMPro): UI and world-space texts, kept as their text and colour.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [UnityEngine.SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value; } }
    }

    /// <summary>A text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>A text placed in the world (player labels).</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
