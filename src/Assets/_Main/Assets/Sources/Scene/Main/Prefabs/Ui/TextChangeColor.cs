/*
 * Switches a text's colour to one colour while the pointer is over it and to another when the
 * pointer leaves, through EventSystem pointer callbacks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TextChangeColor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private TextMeshProUGUI _text;
    [SerializeField] private Color _enterColor;
    [SerializeField] private Color _exitColor;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        _text.color = _enterColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _text.color = _exitColor;
    }
}
