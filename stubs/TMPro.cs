// Stand-in for TextMeshPro's input field (TMPro.TMP_InputField): a text that tells its listeners
// when it changes, with the select and deselect events. Nothing is drawn.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : Component
    {
        public enum ContentType { Standard, IntegerNumber }

        public ContentType contentType = ContentType.Standard;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onSelect = new UnityEvent<string>();
        public UnityEvent<string> onDeselect = new UnityEvent<string>();

        private string m_Text = "";

        /// <summary>
        /// Setting a new value raises onValueChanged. An IntegerNumber field keeps only digits and
        /// one leading '-'.
        /// </summary>
        public string text
        {
            get => m_Text;
            set
            {
                string newText = value ?? "";
                if (contentType == ContentType.IntegerNumber)
                    newText = string.Concat(newText.Where((c, i) => char.IsDigit(c) || (c == '-' && i == 0)));
                if (newText == m_Text) return;
                m_Text = newText;
                onValueChanged.Invoke(newText);
            }
        }
    }
}
