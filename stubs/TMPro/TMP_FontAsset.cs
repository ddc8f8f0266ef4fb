// Stand-in for TextMesh Pro's font asset: a named font that text components point at.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
