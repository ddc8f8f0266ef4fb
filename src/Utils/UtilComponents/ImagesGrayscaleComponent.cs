/*
 * Shows a set of UI images in grayscale while this component is enabled by swapping their
 * material, and restores each image's original material on disable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utils.UtilComponents
{
    public class ImagesGrayscaleComponent : MonoBehaviour
    {
        [SerializeField]
        private Image[] _images;      
        
        [SerializeField]
        private Material _grayscaleMaterial;
        
       

        /// <summary>
        /// Parallel to _images by index. It is captured once in Awake, which runs before the first
        /// OnEnable, so the originals are saved before grayscale is applied.
        /// </summary>
        private Material[] _initialMaterials;
        
        private void Awake()
        {
            SaveInitialMaterials();
        }

        private void OnEnable()
        {
            ApplyGrayscaleToImages();
        }
        
        private void OnDisable()
        {
            ReturnInitialMaterials();
        }
        
        private void SaveInitialMaterials()
        {
            _initialMaterials = new Material[_images.Length];
            for (var i = 0; i < _images.Length; i++)
            {
                _initialMaterials[i] = _images[i].material;
            }
        }

        private void ApplyGrayscaleToImages()
        {
            foreach (var image in _images)
            {
                image.material = _grayscaleMaterial;
            }
        }

        private void ReturnInitialMaterials()
        {
            for (var i = 0; i < _images.Length; i++)
            {
                // Restores by index, so _images must keep the same entries it had at Awake.
                _images[i].material = _initialMaterials[i];
            }
        }
    }
}
