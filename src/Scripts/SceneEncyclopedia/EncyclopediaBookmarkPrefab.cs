/*
 * Bookmark for an encyclopedia entry: it exposes its Toggle and can show or hide an exclamation
 * mark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SceneEncyclopedia
{
    public class EncyclopediaBookmarkPrefab : MonoBehaviour
    {
        [SerializeField] private GameObject ExclamationMark;

        public Toggle Toggle;
        
        public void SetExclamationMarkVisibility(bool isVisible)
        {
            ExclamationMark.SetActive(isVisible);
        }
    }
}
