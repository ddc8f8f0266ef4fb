/*
 * Shows an element's level as a row of icons, all using the same sprite and color.
 */
using UnityEngine;

namespace SceneMain.Windows.ObjectInfo
{
    public class InfoElementComponent: MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image[] _elementIcons;

        public void UpdateElementIcons(ElementInfo elementInfo)
        {
            var sprite = Utils.AssetBundleLoader.GetSprite(elementInfo.Icon);
            // The first Level icons are shown and the rest are hidden. For example, Level 2 with
            // four icons shows icons 0 and 1 and hides 2 and 3. A level above the array length
            // shows every icon.
            for (int i = 0; i < _elementIcons.Length; i++)
            {
                if (i < elementInfo.Level)
                {
                    _elementIcons[i].sprite = sprite;
                    _elementIcons[i].color = elementInfo.Color;
                    _elementIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    _elementIcons[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
