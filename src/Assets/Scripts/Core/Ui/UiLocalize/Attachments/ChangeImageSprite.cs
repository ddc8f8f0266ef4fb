/*
 * Swaps the image's sprite while the pointer hovers: the enter sprite on entry and the exit sprite
 * on leaving, with no check of the current sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeImageSprite : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image _image;
    [SerializeField] private Sprite _enterSprite;
    [SerializeField] private Sprite _exitSprite;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        _image.sprite = _enterSprite;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _image.sprite = _exitSprite;
    }
}
