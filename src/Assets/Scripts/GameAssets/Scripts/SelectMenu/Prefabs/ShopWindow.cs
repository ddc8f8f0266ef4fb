/*
 * Displays the active shop from the shop service as card prefabs, rebuilt on each Show. The close
 * and background buttons both close it. Show subscribes to each product's OnSold so any sale
 * refreshes every card, and adds a full blocker keyed by this instance's ID. Close hides the
 * window, refreshes the map and removes that blocker. OnDestroy unsubscribes from the products of
 * the shop active at that time.
 */
using System.Diagnostics.CodeAnalysis;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SelectMenu.Prefabs
{
    public class ShopWindow : MonoBehaviour
    {
        public static ShopWindow Instance { get; private set; }
        
        private ShopCardPrefab[] _shopCards;
        
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private TextMeshProUGUI _descriptionText;
        [SerializeField] private ShopCardPrefab _shopCardPrefab;
        [SerializeField] private Transform _cardContainer;

        public void Awake()
        {
            Instance = this;
            _backgroundButton.onClick.AddListener(Close);
            _closeButton.onClick.AddListener(Close);
        }

        public void Show()
        {
            var shop = Core.CampaignEnvironment.ShopService.GetActiveShop();
            _titleText.text = shop.ShopModel.TitleTranslation.Translate();
            _descriptionText.text = shop.ShopModel.DescriptionTranslation.Translate();
            Clear();
            // Sized to the product count and filled in the order the product dictionary
            // enumerates.
            _shopCards = new ShopCardPrefab[shop.Products.Count];
            var index = 0;
            foreach (var product in shop.Products.Values)
            {
                var cardObject = Instantiate(_shopCardPrefab, _cardContainer);
                cardObject.Init(product);
                product.OnSold += ProductOnOnSold;
                _shopCards[index] = cardObject;
                index++;
            }

            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Refreshes every card, not only the sold one, because a purchase changes what the
        /// campaign can afford and so every price colour.
        /// </summary>
        private void ProductOnOnSold(object sender, System.EventArgs e)
        {
            foreach (var shopCardPrefab in _shopCards)
            {
                shopCardPrefab.UpdateOnSold();
            }
        }

        private void Clear()
        {
            if (_shopCards != null)
            {
                foreach (var shopCard in _shopCards)
                {
                    var cardObject = (Component)shopCard;
                    // Hidden before Destroy because Destroy takes effect only at the end of the
                    // frame.
                    cardObject.gameObject.SetActive(false);
                    Destroy(cardObject.gameObject);
                }
                _shopCards = null;
            }
        }
        
        private void Close()
        {
            gameObject.SetActive(false);
            // Redraws the map so its nodes reflect what happened in the shop.
            LevelSelector.Instance.UpdateView();
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }
        
        public void OnDestroy()
        {
            var shop = Core.CampaignEnvironment.ShopService?.GetActiveShop();
            if (shop != null)
            {
                foreach (var product in shop.Products.Values)
                {
                    product.OnSold -= ProductOnOnSold;
                }
            }
        }
    }
}
