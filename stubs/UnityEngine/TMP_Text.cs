// Stand-in for TextMeshPro's TMP_Text, not the package: it keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
