/*
 * Pops up a number with an icon at a world position, taking instances from a reusable pool. Both
 * public overloads go through one inner method; the shorter overload uses red for values of zero
 * or below and green for positive values.
 */
using SceneMain.Containers;
using UnityEngine;

namespace SceneMain
{
    public class WorldTextWithIconController : MonoBehaviour
    {
        private ReusableEntityPrefabContainer<NumericWorldTextWithIcon> _worldContainer;

        [SerializeField]
        private NumericWorldTextWithIcon worldTextWithIcon;

        public void Start()
        {
            // The pool is created in Start, so ShowScreenNumericText needs Start to have run
            // first.
            _worldContainer = new ReusableEntityPrefabContainer<NumericWorldTextWithIcon>(() => Instantiate(worldTextWithIcon), null);
        }

        public void ShowScreenNumericText(int value, Sprite icon, Color iconColor, Vector2 worldPosition)
        {
            ShowScreenPrefabInner(value, icon, iconColor, Color.red, Color.green, worldPosition);
        }

        public void ShowScreenNumericText(int value, Sprite icon, Color iconColor, Color textBelowZeroColor, Color textAboveZeroColor, Vector2 worldPosition)
        {
            ShowScreenPrefabInner(value, icon, iconColor, textBelowZeroColor, textAboveZeroColor, worldPosition);
        }

        private void ShowScreenPrefabInner(int value, Sprite icon, Color iconColor, Color textBelowZeroColor, Color textAboveZeroColor, Vector2 worldPosition)
        {
            NumericWorldTextWithIcon textPrefab = _worldContainer.ActivateItem();
            // Only values above zero get the above-zero colour. Zero uses the below-zero colour,
            // so a value of 0 with the short overload is shown in red.
            textPrefab.Show(value, icon, iconColor, value > 0 ? textAboveZeroColor: textBelowZeroColor, worldPosition);
        }
    }
}
