/*
 * Writes the application version into a TextMeshPro label at Start, adding the suffix -l when low
 * graphics are enabled.
 */
using Bravator.Core.Environments;
using TMPro;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class ShowVersionComponent : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _text;
        
        private void Start()
        { 
            _text.text = ApplicationEnvironment.VersionString + (PlayerOptionsManager.Instance.EnableLowGraphics ? "-l" : string.Empty);
        }
    }
}
