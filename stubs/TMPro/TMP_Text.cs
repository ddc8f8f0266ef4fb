// Stand-in for TextMesh Pro's text components: keep the text they show and its style; the preferred height is
// measured as lines * fontSize * 1.2, rich-text tags left out.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Strikethrough = 64
    }

    public class TMP_Text : MaskableGraphic
    {
        private static readonly Regex _tags = new Regex("<[^>]*>");
        private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public TMP_FontAsset font { get; set; }

        public float fontSize { get; set; } = 36f;

        public FontStyles fontStyle { get; set; }

        public float preferredHeight
        {
            get
            {
                var plain = _tags.Replace(_text, "");
                return plain.Length == 0 ? 0f : plain.Split('\n').Length * fontSize * 1.2f;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
