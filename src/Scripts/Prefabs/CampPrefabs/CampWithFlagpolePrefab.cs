/*
 * Keeps a camp's flagpole in line with its dictate. Init either hides an inspector-assigned
 * flagpole or loads one from the dictate code. Each later dictate change replaces the flagpole
 * with a freshly loaded one, and OnAppearAnimationEnd starts the flag animator and shows the
 * current flagpole.
 */
using Bravator.Core.Domain.Camps;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class CampWithFlagpolePrefab : CampPrefabBase
    {
        [SerializeField] private GameObject _flagpoleInitialPrefab;

        private GameObject _currentFlagpolePrefab;

        public override void Init(IWarriorCamp camp)
        {
            base.Init(camp);

            camp.OnDictateChanged += OnDictateChanged;

            if (_flagpoleInitialPrefab == null)
            {
                _currentFlagpolePrefab = CreateNewFlagpolePrefab(Camp.DictateFlagpolePrefab);
            }
            else
            {
                _flagpoleInitialPrefab.gameObject.SetActive(false);
                _currentFlagpolePrefab = _flagpoleInitialPrefab;
            }
        }
        
        public void OnAppearAnimationEnd()
        {
            _flagAnimator.enabled = true;
            _currentFlagpolePrefab.SetActive(true);
        }

        private void OnDictateChanged()
        {
            _currentFlagpolePrefab = CreateNewFlagpolePrefab(Camp.DictateFlagpolePrefab);
        }

        private GameObject CreateNewFlagpolePrefab(string dictateFlagpolePrefabCode)
        {
            // The previous flagpole, even the inspector-assigned one, is destroyed before the
            // replacement is made; on the first call there is none.
            if (_currentFlagpolePrefab != null)
            {
                Destroy(_currentFlagpolePrefab);
            }

            GameObject flagpolePrefab;
            // A null or empty dictate code falls back to the default flagpole prefab.
            if (string.IsNullOrEmpty(dictateFlagpolePrefabCode))
            {
                flagpolePrefab = PrefabBundleLoader.GetPrefab<GameObject>("camps/flagpoles/camp_flagpole_default");
            }
            else
            {
                flagpolePrefab = PrefabBundleLoader.GetPrefab<GameObject>(Camp.DictateFlagpolePrefab);
            }

            // Instantiated as a child, so it moves with the camp.
            return Instantiate(flagpolePrefab, transform);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Camp.OnDictateChanged -= OnDictateChanged;
        }
    }
}
