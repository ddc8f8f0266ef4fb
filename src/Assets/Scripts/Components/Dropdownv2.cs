/*
 * Plays CloseListClip once through AudioSource, when one is set, right after the base TextMesh Pro
 * dropdown destroys its open option list.
 */
using TMPro;
using UnityEngine;

public class Dropdownv2 : TMP_Dropdown
{
    public AudioClip CloseListClip;
    public AudioSource AudioSource;

    protected override void DestroyDropdownList(GameObject dropdownList)
    {
        base.DestroyDropdownList(dropdownList);

        if (AudioSource != null)
        {
            AudioSource.PlayOneShot(CloseListClip);
        }
    }
}
