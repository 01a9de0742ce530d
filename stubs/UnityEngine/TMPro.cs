// Stand-in for the Unity engine's TextMeshPro package: text that counts its visible characters.
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : MaskableGraphic
    {
        [UnityEngine.SerializeField] string m_text = "";
        [UnityEngine.SerializeField] int m_maxVisibleCharacters = 99999;
        readonly TMP_TextInfo m_TextInfo = new TMP_TextInfo();

        public virtual string text { get => m_text; set { m_text = value ?? ""; SetVerticesDirty(); } }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set { m_maxVisibleCharacters = value; SetVerticesDirty(); } }
        public TMP_TextInfo textInfo => m_TextInfo;

        /// <summary>The text without rich-text tags.</summary>
        public string parsedText => Regex.Replace(m_text, "<[^>]*>", "");

        /// <summary>The characters that show: the parsed text cut at maxVisibleCharacters.</summary>
        public string visibleText { get { var p = parsedText; return p.Length > m_maxVisibleCharacters ? p.Substring(0, m_maxVisibleCharacters) : p; } }

        public void ForceMeshUpdate() => m_TextInfo.characterCount = parsedText.Length;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
