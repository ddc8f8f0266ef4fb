/*
 * Switches one image between a full and an empty sprite, both set in the inspector, based on a
 * single flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelectMenu.Prefabs
{
    public class ComplexityImagePrefab : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Sprite _fullImage;
        [SerializeField] private Sprite _emptyImage;
    
        public void UpdateView(bool isFull)
        {
            _image.sprite = isFull ? _fullImage : _emptyImage;
        }
    }
}
