// Stand-in for TextMeshPro's UI text, not the package itself: it only holds the text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
