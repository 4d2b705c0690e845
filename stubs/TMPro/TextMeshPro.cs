// Stand-in for TextMeshPro (TMPro): TMP_Text and TextMeshProUGUI, TMP_InputField and TMP_Dropdown on
// the shared UI stand-ins.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { }

    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public Color outlineColor { get; set; }
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : InputFieldBase { }

    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        protected override void Show(TMP_Text caption, string text) => caption.text = text;
    }
}
