/*
 * Shows an exclamation mark on the encyclopedia button when any of four progress services reports
 * entries waiting to be revealed. The check runs on enable, but only while the global scope is
 * active, and again whenever UpdateView is called.
 */
using Bravator.Core.Domain.Environments;
using UnityEngine;

namespace SceneMain.Prefabs.Ui
{
    public class EncyclopediaButtonUnrevealedMark : MonoBehaviour
    {
        [SerializeField] private GameObject _exclamationMark;

        private void OnEnable()
        {
            if (GlobalScope.IsActive == false)
            {
                return;
            }

            UpdateView();
        }

        public void UpdateView()
        {
            _exclamationMark.gameObject.SetActive(HaveUnrevealedEntries());
        }

        private static bool HaveUnrevealedEntries()
        {
            return
                GlobalScope.FractionCardsProgressService.SomeItemsNeedsReveal() ||
                GlobalScope.ArtifactCardsProgressService.SomeItemsNeedsReveal() ||
                GlobalScope.BravatorCardsProgressService.SomeItemsNeedsReveal() ||
                GlobalScope.StoryProgressService.SomeItemsNeedsReveal();
        }
    }
}
