// Stand-in for the Unity package TextMeshPro (TMPro): a text label that keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;

        public void SetText(string sourceText) => text = sourceText;
    }
}
