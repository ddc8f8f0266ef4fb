/*
 * Displays a currency storage's silver as whole gold plus leftover silver, with an icon and label
 * for each and a lock image. Init places the object, draws it once and subscribes to the storage's
 * change event, so every later change redraws through UpdateView.
 */
using Global;
using UnityEngine;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using TMPro;

namespace SceneMain.Prefabs.Ui
{
    public class CurrencyStoragePrefab : EntityPrefab
    {
        [SerializeField] private TextMeshProUGUI _goldCountText;
        [SerializeField] private TextMeshProUGUI _silverCountText;
        [SerializeField] private SpriteRenderer _goldImage;
        [SerializeField] private SpriteRenderer _silverImage;
        [SerializeField] private SpriteRenderer _lockImage;

        private CurrencyStorage _currencyStorage;

        public void Init(CurrencyStorage currencyStorage, Vector2 position)
        {
            _currencyStorage = currencyStorage;

            transform.position = position;
            UpdateView();
            
            currencyStorage.OnCurrencyChanged += OnCurrencyChanged;
        }
        
        private void OnCurrencyChanged()
        {
            UpdateView();
        }

        private void UpdateView()
        {
            // Integer division gives the whole gold and the remainder gives the leftover silver.
            // At 100 silver per gold, 250 shows 2 gold and 50 silver, while 0 hides both parts and
            // the lock.
            var goldAmount = _currencyStorage.SilverAmount / SilverGenerator.SilverPerGold;
            
            var showGold = goldAmount > 0;
            
            var silverAmount = showGold 
                ? _currencyStorage.SilverAmount % SilverGenerator.SilverPerGold 
                : _currencyStorage.SilverAmount;
            
            var showSilver = silverAmount > 0;
            
            // Labels are only rewritten for parts that will be shown, so a hidden label keeps its
            // old text.
            if (showGold)
            {
                _goldCountText.text = goldAmount.ToString();
            }

            if (showSilver)
            {
                _silverCountText.text = silverAmount.ToString();
            }

            _goldImage.gameObject.SetActive(showGold);
            _silverImage.gameObject.SetActive(showSilver);
            
            _goldCountText.gameObject.SetActive(showGold);
            _silverCountText.gameObject.SetActive(showSilver);

            _lockImage.gameObject.SetActive(showGold | showSilver);
        }
    }
}
