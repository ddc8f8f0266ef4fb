/*
 * Sets Image to one of four sprites: the permanent pair when isPermanent is true, otherwise Enable
 * or Disable, chosen by isActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardUseCellPrefab : MonoBehaviour
{
    [SerializeField] private Sprite _permanentlyEnabled;
    [SerializeField] private Sprite _permanentlyDisabled;
    
    public Sprite Enable;
    public Sprite Disable;
    public Image Image;

    public void Init(bool isActive, bool isPermanent)
    {
        if (isActive)
        {
            Image.sprite = isPermanent ? _permanentlyEnabled : Enable;
        }
        else
        {
            Image.sprite = isPermanent ? _permanentlyDisabled : Disable;
        }
    }
}
