/*
 * Drives the on-screen view of a single card. The view is built from card data, an optional
 * campaign card (ICard) and an optional in-mission playable card (IPlayableCard). The three Init
 * overloads all funnel into InitInner, which moves event subscriptions to the new card objects,
 * stores the model and calls UpdateView. UpdateView rebuilds the title, description, fonts, art,
 * price, tier, enchant, form and boreal widgets, and card events later re-run parts of that
 * refresh. Pointer handlers drive hover scaling, sibling reordering, tooltip preview cards and
 * upgrade previews, with the scale advanced each frame in Update. The component registers with the
 * tooltip window controller while enabled and unregisters on disable and destroy.
 */
using System;
using System.Linq;
using Assets.Scripts.Utils.Animator;
using Global;
using Bravator.Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Common.Utils;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using Bravator.Core.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain;
using SceneMain.Components;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Tutorial;
using SceneMain.TooltipInfos;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Animator;
using Utils.UtilComponents;
using Debug = UnityEngine.Debug;

namespace SceneMain.Prefabs
{
	/// <summary>
	/// Pointer enter/exit come from the Unity EventSystem, and ITooltipVictim exposes the tooltip
	/// data and positions that TooltipsWindowController reads after OnEnable registers this
	/// instance.
	/// </summary>
	public class CardPrefab : EntityPrefab, IPointerEnterHandler, IPointerExitHandler, ITooltipVictim
	{
		#region Data
		
		/// <summary>
		/// Inspector-assigned images; TitleImage receives a rarity sprite in UpdateView, and
		/// BackGround is the anchor for every tooltip and screen-position calculation.
		/// </summary>
		public Image
			TopBackGround          = null,
			BottomBackGround       = null,
			BlackBack              = null,
			Image                  = null,
			TitleImage             = null,
			BackGround             = null;


		/// <summary>
		/// Click listeners are added in InitInner only when an action is supplied.
		/// </summary>
		public Button              Button               = null;
		/// <summary>
		/// Outline whose sprite comes from the form preset and whose colour marks a recommended
		/// card or an upgrade hover.
		/// </summary>
		public Image               SelectForm           = null;

		/// <summary>
		/// Toggled by UpdatePrice and UpdateTier respectively, according to whether a price or tier
		/// is shown.
		/// </summary>
		[SerializeField]
		private GameObject         _priceContainer      = null,
		                           _tierContainer       = null;
		
		[SerializeField]
		private Image              _tierImage           = null;

		/// <summary>
		/// Switched by SetActiveTierParticles, which UpdateView drives from HasTemporaryTier of the
		/// playable card.
		/// </summary>
		[SerializeField]
		private GameObject         _tierParticles       = null;

		[SerializeField]
		private Image              _priceImage          = null;
		
		[SerializeField]
		private GameObject         _enchantContainer    = null;
		
		[SerializeField]
		private Image              _enchantImage        = null;
		
		/// <summary>
		/// This class only switches it on, through EnableEnchantParticles.
		/// </summary>
		[SerializeField]
		private GameObject         _enchantParticles    = null;
		
		public ParticleSystem      Trail                = null;
		/// <summary>
		/// Its state is rewritten by UpdateUseCount from the campaign card when present, otherwise
		/// from the model.
		/// </summary>
		public HandCardUseCounter  UseCounter           = null;
		public RectTransform       CardTransform        = null;
		public CurveFly            CurveFly             = null;
		
		[SerializeField]
		private TMPro.TextMeshProUGUI _cardSuperTypeText  = null;
		
		[SerializeField]
		private Image              _cardTypeIcon        = null;

		/// <summary>
		/// Shown when the form has its own type icon or when CardBackgroundImageHasTypeIcon reports
		/// that the background art already carries one.
		/// </summary>
		[SerializeField]
		private GameObject         _cardTypeIconStub    = null;

		/// <summary>
		/// Enabled for sealed cards by the ICardData Init overload, or directly through
		/// GrayscaleSetActive.
		/// </summary>
		[SerializeField]
		private ImagesGrayscaleComponent _grayscaleComponent = null;
		
		/// <summary>
		/// Swapped with _sealedFont by UpdateFonts depending on _isSealed.
		/// </summary>
		[SerializeField]
		private TMPro.TMP_FontAsset _defaultFont        = null;
		[SerializeField]
		private TMPro.TMP_FontAsset _sealedFont         = null;
		
		/// <summary>
		/// Active only when InitInner receives a wave number.
		/// </summary>
		[SerializeField]
		private GameObject         _waveNumberContainer = null;
		
		/// <summary>
		/// The spawned icon is enabled once the wave's index is below the count of already spawned
		/// waves.
		/// </summary>
		[SerializeField]
		private Image              _waveNumberPreparingIcon   = null,
		                           _waveNumberSpawnedIcon   = null,
		                           _bottomImageBackgroundIcon = null;

		[SerializeField]
		private CardTileBordersHintComponent _cardTileBordersHintComponent = null;

		[SerializeField] 
		private Image              _universalEffect     = null;

		#region BorealComponents

		/// <summary>
		/// Plays the idle sprite animation of the boreal skin set up at the end of InitInner;
		/// hidden unless the campaign card has boreal unit data.
		/// </summary>
		[SerializeField]
		private SimpleImageAnimatorComponent _borealAnimator           = null;

		[SerializeField]
		private ExperienceBarPrefab _borealExperienceBarPrefab         = null;

		/// <summary>
		/// Wrapper that takes plain text via SetText and also plays the typed-out effect used by
		/// Say.
		/// </summary>
		[SerializeField]
		private TextAnimationComponent _descriptionText                = null;
		
		[SerializeField]
		private TMPro.TextMeshProUGUI  _tierText                       = null,
		                               _waveNumberText                 = null,
		                               _title                          = null,
		                               _price                          = null,
		                               _experienceCount                = null,
		                               _level                          = null;

		#endregion

		/// <summary>
		/// Set by SetCustomScaleData; the two sizes replace the UiSettings sizes on hover when
		/// _customScaleData is true.
		/// </summary>
		private float              _customCardSelectSize                     = 0;
		private float              _customStandardSize                       = 0;
		private bool               _customScaleData                          = false;
		/// <summary>
		/// Remembers the last click action so a later InitInner can remove it before adding a new
		/// one.
		/// </summary>
		private UnityEngine.Events.UnityAction _actionOnClick                = null;
		/// <summary>
		/// When true, ToolTipVictimPositionOnScreen returns _customCentreTooltipsPosition instead
		/// of BackGround's position.
		/// </summary>
		private bool               _toolTipCentrePointIsCustom               = false;
		private Vector3            _customCentreTooltipsPosition             = new Vector3();
		/// <summary>
		/// Recreated on every InitInner; stays null before the first Init, which Update tolerates
		/// via the null-conditional call.
		/// </summary>
		private LerpTransformScaler _lerpTransformScaler                     = null;
		/// <summary>
		/// Saved on pointer enter when SiblingSorting is on, so the card can return to its slot on
		/// exit.
		/// </summary>
		private int                _siblingIndex = 0;
		private ICard              _card                                     = null;
		/// <summary>
		/// _hasMissionDescription is fixed in InitInner and gates UpdateDescription; _isSealed is
		/// set only by the ICardData overload.
		/// </summary>
		private bool              _ignorePlayable                            = false,
		                          _showUpgradeCard                           = false,
		                          _isSealed                                  = false,
		                          _onOverlayCanvas                           = false,
		                          _hasMissionDescription                     = false;
		
		/// <summary>
		/// Mission-side card whose price, playability and remaining uses are listened to; null when
		/// initialised from ICard or ICardData.
		/// </summary>
		private IPlayableCard      _playableCard                             = null;
		/// <summary>
		/// Card data shown by the view; read by almost every refresh method, so it must be set
		/// before UpdateView runs.
		/// </summary>
		private ICardData          _model                                    = null;
		
		/// <summary>
		/// Raised from hover and tooltip methods so outside listeners can react to the card being
		/// focused or left.
		/// </summary>
		public event EventHandler<EventArgs> OnMouseEnterEvent;
		public event EventHandler<EventArgs> OnMouseExitEvent;
		
		/// <summary>
		/// When true, a hovered card is moved to the end of its parent's children so it draws over
		/// its neighbours.
		/// </summary>
		public bool                SiblingSorting                            = false;
		
		/// <summary>
		/// True only if a mission is active, a playable card is set, _ignorePlayable is false and
		/// the mission hand lists that playable card's Id.
		/// </summary>
		public bool InHand => Core.MissionEnvironment.IsActive &&
		                       _playableCard != null &&
		                       !_ignorePlayable &&
		                       Core.MissionEnvironment.MissionDataManager.HandCards.Contains(_playableCard.Id);

		/// <summary>
		/// Dereferences _playableCard, so it is only usable after the IPlayableCard Init overload.
		/// </summary>
		public Guid MissionId => _playableCard.Id;
		
		public string CardCode => _model.Code;

		public bool IsBravatorCard => _model.IsBravatorCard;

		public bool TextUpdateNeeded => false; // card description is static

		/// <summary>
		/// Zero-based index; the label shows it plus one.
		/// </summary>
		public int? WaveNumber { get; private set; }
		
		public Vector3 ToolTipPositionOnScreen => GetCardTooltipPosition();
		/// <summary>
		/// Sealed cards give no tooltips; without a campaign card the tooltips come from the card
		/// data, otherwise from the card object.
		/// </summary>
		public TooltipInfo[] Tooltips => _isSealed ? null : _card == null ? TooltipInfoFactory.GetCardDataTooltip(_model).Tooltips : TooltipInfoFactory.GetObjectTooltip(_card).Tooltips;
		public Vector3 ToolTipVictimPositionOnScreen => _toolTipCentrePointIsCustom ? _customCentreTooltipsPosition : BackGround.transform.position;

		/// <summary>
		/// Paired with DeleteVictim in OnDisable and OnDestroy, so the controller only tracks
		/// enabled cards.
		/// </summary>
		private void OnEnable() {
			TooltipsWindowController.Instance.RegisterVictim(this);
		}

		/// <summary>
		/// Advances the hover scale toward its target by this frame's delta time.
		/// </summary>
		private void Update() {
			_lerpTransformScaler?.LerpTransformScale(Time.deltaTime);
		}
		
		/// <summary>
		/// The one overload that forwards a wave number; the same object is passed as both the
		/// playable card and the campaign card.
		/// </summary>
		public void Init(IPlayableCard card, bool ignorePlayable = false, UnityEngine.Events.UnityAction actionOnClick  = null, SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.Normal, bool showUpgradeDraft = false, int? waveNumber = null)
		{
			_ignorePlayable = ignorePlayable;
			InitInner(card.CardData, card, card, actionOnClick, recommendation, showUpgradeDraft, waveNumber);
		}

		/// <summary>
		/// Campaign-only card: no playable card, so InHand is false and prices come from the card
		/// or the model.
		/// </summary>
		public void Init(ICard card, UnityEngine.Events.UnityAction actionOnClick  = null, SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.Normal, bool showUpgradeDraft = false,  bool ignorePlayable = false)
		{
			_ignorePlayable = ignorePlayable;
			InitInner(card.CardData, null, card, actionOnClick, recommendation, showUpgradeDraft);
		}

		/// <summary>
		/// Data-only card; this is the only path that sets _isSealed and the overlay-canvas flag,
		/// and grayscale follows the sealed state.
		/// </summary>
		public virtual void Init(ICardData cardData, UnityEngine.Events.UnityAction actionOnClick = null, SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.Normal, bool showUpgradeDraft = false, bool ignorePlayable = false, bool isSealed = false, bool onOverlayCanvas = true)
		{
			_ignorePlayable = ignorePlayable;
			_isSealed = isSealed;
			InitInner(cardData, null, null, actionOnClick, recommendation, showUpgradeDraft, default, onOverlayCanvas);
			_grayscaleComponent.enabled = isSealed;
		}

		/// <summary>
		/// Order matters: subscriptions are moved first so a reused prefab stops hearing its
		/// previous cards. _playableCard must be set before InHand is evaluated for
		/// _hasMissionDescription. _model must be set before UpdateView.
		/// </summary>
		private void InitInner(ICardData cardData, IPlayableCard playableCard, ICard card, UnityEngine.Events.UnityAction actionOnClick, SelectableCard.RecommendationState recommendation, bool showUpgradeDraft = false, int? waveNumber = null, bool onOverlayCanvas = true) {
			_showUpgradeCard = showUpgradeDraft;
			_onOverlayCanvas = onOverlayCanvas;
			
			// remove existed subscription
			if (_playableCard != null)
			{
				_playableCard.OnPlayPriceChanged -= CardOnPriceChanged;
				_playableCard.OnCanPlayChanged -= PlayableCardOnCanPlayChanged;
				_playableCard.OnUseCountLeftChanged -= UpdateUseCount;
			}

			// card init
			_playableCard = playableCard;

			// subscribe
			if (_playableCard != null)
			{
				_playableCard.OnPlayPriceChanged += CardOnPriceChanged;
				_playableCard.OnCanPlayChanged += PlayableCardOnCanPlayChanged;
				_playableCard.OnUseCountLeftChanged += UpdateUseCount;
			}

			if (_card != null)
			{
				_card.OnPriceChanged -= CardOnPriceChanged;
				_card.OnUseCountChanged -= CardOnUseCountChanged;
				_card.OnEnchantChanged -= CardOnEnchantChanged;
			}

			_card = card;

			if (_card != null)
			{
				_card.OnPriceChanged += CardOnPriceChanged;
				_card.OnUseCountChanged += CardOnUseCountChanged;
				_card.OnEnchantChanged += CardOnEnchantChanged;
			}

			// Reads InHand, which depends on _playableCard already replaced above; uses the
			// cardData argument because _model is assigned just after.
			_hasMissionDescription = InHand && playableCard != null && card != null && !string.IsNullOrEmpty(cardData.MissionDescriptionTranslation);
			
			_model = cardData;

			// Only a match turns the outline on; the Normal state leaves the outline as it was.
			if (recommendation == SelectableCard.RecommendationState.MeetsRecommendation)
			{
			    SetSelectedFormColor(UiConstants.Colours.YellowRecommendedCard);
			    ShowSelectedForm();
			}
			
			// For example, a super type of Skill gives the key "Card_SuperType_Skill".
			string cardSuperTypeTranslationCode = $"Card_SuperType_{GetCardSuperType()}";

			_cardSuperTypeText.text = LocalizationDataManager.Translate(cardSuperTypeTranslationCode);

			float scaleSpeed = GlobalScope.GameDataManager.UiSettings.WindowCardScaleLerpSpeed;

			_lerpTransformScaler = new LerpTransformScaler(transform, scaleSpeed);

			UpdateView();
			
			if (waveNumber != null)
			{
				// Example: waveNumber 2 with 3 spawned waves gives mobsSpawned true and the label
				// "3"; with 2 spawned waves the icon stays off.
				bool mobsSpawned = Core.MissionEnvironment.WaveService.SpawnedWaves.Count > waveNumber.Value;
				_waveNumberSpawnedIcon.enabled = mobsSpawned;
				_waveNumberText.text = (waveNumber + 1).ToString();
				WaveNumber = waveNumber.Value;
			}
			else
			{
				_waveNumberText.text = string.Empty;
			}

			_waveNumberContainer.SetActive(waveNumber != null);
			
			// Listeners are replaced only when an action is supplied, so Init without one keeps
			// earlier listeners. SetStandardScale is removed before being re-added so repeated
			// inits do not stack it.
			if (actionOnClick != null)
			{
			    if (_actionOnClick != null) Button.onClick.RemoveListener(_actionOnClick);
			    Button.onClick.RemoveListener(SetStandardScale);
			    _actionOnClick = actionOnClick;
			    Button.enabled = true;
			    Button.onClick.AddListener(actionOnClick);
			    Button.onClick.AddListener(SetStandardScale);
			}

			// Init boreal skin
			if (_card != null && !string.IsNullOrEmpty(_card.CardData.BorealUnitCode))
			{
				string borealSkinName = BorealHelper.GetSkinName(GameDataManager.Instance.Warriors.GetItem(_card.CardData.BorealUnitCode), _card);
				Utils.Animator.SpriteAnimator.SpriteAnimationPreset presetSet = MainController.Instance != null ? MainController.Instance.SpriteAnimationPresetCache.GetAnimationData(borealSkinName) : SceneMain.Caches.AnimationPresetFactory.CreateAnimationPreset(borealSkinName, GameDataManager.Instance.AnimationPresets.GetItem(borealSkinName));
				int idle = AnimationHelper.GetBorealIdleAnimationCode(presetSet.AnimationSet);
				Utils.Animator.SpriteAnimator.SpriteAnimationData animData = presetSet.Animations[idle];
				_borealAnimator.Init(animData.Sprites, false, 1f/animData.Fps, true);
			}
		}


		/// <summary>
		/// Swaps only the displayed data; subscriptions, _hasMissionDescription and the click
		/// listeners keep their InitInner values.
		/// </summary>
		public void ChangeModel(ICardData cardData)
		{
			_model = cardData;
			UpdateView();
		}

		#endregion

		#region Public methods
		
		#region EventHandlers
		
		private void CardOnEnchantChanged() { UpdateView(); }

		#endregion

		/// <summary>
		/// Notifies exit listeners and closes any replacement-card preview opened by
		/// TryShowTooltipCard.
		/// </summary>
		public void HideToolTips()
		{
			OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
			TooltipCardPrefab.Instance.HideTooltipPreviewCard();
		}

		/// <summary>
		/// Clears the custom centre so tooltips anchor on BackGround again.
		/// </summary>
		public void ShowToolTips()
		{
			_toolTipCentrePointIsCustom = false;

			OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
			TryShowTooltipCard();
		}

		public void ShowTooltips(Vector3 customCentrePoint)
		{
			_toolTipCentrePointIsCustom = true;
			_customCentreTooltipsPosition = customCentrePoint;

			OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
			TryShowTooltipCard();
		}

		/// <summary>
		/// Moves the card to the front and sets a new scale target; the growth itself happens
		/// gradually in Update. Example: a select size of 1.2 from UiSettings makes the card lerp
		/// toward 1.2.
		/// </summary>
		public void PointerEnterCardEvent()
		{
			if (SiblingSorting)
			{
				_siblingIndex = transform.GetSiblingIndex();
				transform.SetAsLastSibling();
			}
			
			float cardSelectSize = _customScaleData ? _customCardSelectSize : GameDataManager.Instance.UiSettings.CardSelectSize;
            
			_lerpTransformScaler.SetTargetScale(cardSelectSize);
			OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only shrinks the card back when _ignorePlayable is set; otherwise this method leaves the
		/// scale target unchanged.
		/// </summary>
		public void PointerExitCardEvent()
		{
			if (SiblingSorting)
			{
				transform.SetSiblingIndex(_siblingIndex);
			}
			
			if (_ignorePlayable)
			{
				float cardStandardSize = _customScaleData ? _customStandardSize : GameDataManager.Instance.UiSettings.CardStandardSize;
				_lerpTransformScaler.SetTargetScale(cardStandardSize);
			}

			OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
		}

		#region IPointerEnterHandler
		
		/// <summary>
		/// Hover scaling and the replacement preview run only for cards outside the hand that
		/// ignore playability. The upgrade outline and preview appear whenever upgrade display is
		/// on and the model names a next card.
		/// </summary>
		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!InHand && _ignorePlayable)
			{
				PointerEnterCardEvent();
				TryShowTooltipCard();
			}

			if (_showUpgradeCard && !string.IsNullOrEmpty(_model.UpgradeNextCardCode))
			{
				SetSelectedFormColor(UiConstants.Colours.CardToUpgrade);
				ShowSelectedForm();
				UpgradeCardPreviewPrefab.Instance.ShowUpgradePreviewCard(this, _model.UpgradeNextCardCode, _card);
			}
		}
        
		/// <summary>
		/// The exit path checks only !InHand, so it also runs for cards whose enter path did
		/// nothing.
		/// </summary>
		public void OnPointerExit(PointerEventData eventData)
		{
			if (!InHand)
			{
				PointerExitCardEvent();
				TooltipCardPrefab.Instance.HideTooltipPreviewCard();
			}

			if (_showUpgradeCard && !string.IsNullOrEmpty(_model.UpgradeNextCardCode))
			{
				HideSelectForm();
				UpgradeCardPreviewPrefab.Instance.HideUpgradePreviewCard();
			}
		}
		
		#endregion
		
		public void ShowCard()
		{
			gameObject.SetActive(true);
		}

		public void SetActiveTierParticles(bool value)
		{
			_tierParticles.SetActive(value);
		}

		public void EnableEnchantParticles()
		{
			_enchantParticles.SetActive(true);
		}


		
		public void GrayscaleSetActive(bool value) => _grayscaleComponent.enabled = value;


		/// <summary>
		/// Applies the new standard size at once, before any hover occurs.
		/// </summary>
		public void SetCustomScaleData(float standardSize, float selectSize) {
			_customScaleData = true;
			_customCardSelectSize = selectSize;
			_customStandardSize = standardSize;
			SetStandardScale();
		}

		/// <summary>
		/// No-op unless InitInner found a mission description for a card in hand.
		/// </summary>
		public void UpdateDescription()
		{
			if (!_hasMissionDescription) return;
			UpdateDescriptionInner();
		}

		#endregion

		#region Inner logic

		/// <summary>
		/// Example: a custom standard size of 0.8 gives a local scale of (0.8, 0.8, 0.8).
		/// </summary>
		internal void SetStandardScale()
		{
			transform.localScale = Vector3.one * _customStandardSize;
		}

		/// <summary>
		/// Full redraw used by init, ChangeModel and enchant changes; each part reads _model, _card
		/// and _playableCard as they currently stand.
		/// </summary>
		private void UpdateView()
		{
			// A boreal unit name, when present, replaces the translated title.
			if (_card?.CampaignBorealUnitData?.Name != null)
			{
				_title.text = _card.CampaignBorealUnitData.Name;
			}
			else
			{
				// Sealed cards always show English text in the sealed font.
				_title.text = _isSealed
					 ? LocalizationDataManager.TranslateToEnglish(_model.TitleTranslation)
					 : LocalizationDataManager.Translate(_model.TitleTranslation);
			}

			UpdateDescriptionInner();
			UpdateFonts();
			
			Image.sprite = AssetBundleLoader.GetSprite(_model.Image);

			UpdatePrice();
			UpdateIsPlayableView();
			UpdateTier();

			// Leaves the old enchant sprite in place when there is no enchant; the container is
			// hidden further down.
			if (_card != null && _card.EnchantCode != default)
			{
				var enchant = GameDataManager.Instance.Enchants.GetItem(_card.EnchantCode);
				_enchantImage.sprite = AssetBundleLoader.GetSprite(enchant.Image);
			}

			if (_playableCard != null)
			{
				// The universal effect is visible only while the card is in hand and its random
				// model is active.
				_universalEffect.enabled = _playableCard.IsRandomInHandCardModelForUniversalCardActive && InHand;
				SetActiveTierParticles(_playableCard.HasTemporaryTier);
			}

			// Rarities not listed in the switch keep whatever title sprite the image already had.
			if (_model.IsBravatorCard)
			{
				TitleImage.sprite = AssetBundleLoader.GetSprite("card_title_bravator");
			    TitleImage.SetNativeSize();
			}
			else
			{
				switch (_model.CardRareType)
				{
					case CardRareType.Common:
						TitleImage.sprite = AssetBundleLoader.GetSprite("card_title_common");
			            TitleImage.SetNativeSize();
						break;
					case CardRareType.Rare:
						TitleImage.sprite = AssetBundleLoader.GetSprite("card_title_rare");
			            TitleImage.SetNativeSize();
						break;
					case CardRareType.Legendary:
						TitleImage.sprite = AssetBundleLoader.GetSprite("card_title_legendary");
			            TitleImage.SetNativeSize();
						break;
					case CardRareType.Curse:
						TitleImage.sprite = AssetBundleLoader.GetSprite("card_title_curse");
			            TitleImage.SetNativeSize();
						break;
				}
			}
            
			// Form preset keyed by the model's preset code; it feeds both the background art and
			// the type icon.
			var form = GlobalScope.GameDataManager.CardFormPresets[_model.CardFormPresetCode];
			CardFormUpdate(form);
			CardTypeUpdate(form);
            TopBackGround.SetNativeSize();
			UpdateUseCount();
			_enchantContainer.SetActive(_card != null && _card.EnchantCode != default);
			
			// A null boreal data or card hides the bar, animator, experience and level texts
			// together.
			bool showBorealUi = _card?.CampaignBorealUnitData != null;
			if (showBorealUi)
			{
				_borealExperienceBarPrefab.ShowBorealExperience(_card.CampaignBorealUnitData.Experience);
			}
			_borealExperienceBarPrefab.gameObject.SetActive(showBorealUi);
			_borealAnimator.gameObject.SetActive(showBorealUi);
			_experienceCount.enabled = showBorealUi;
			_level.enabled = showBorealUi;
		}

		/// <summary>
		/// Sealed cards skip the description strategies and show the raw English description.
		/// </summary>
		private void UpdateDescriptionInner()
		{
		    string description = _isSealed ? LocalizationDataManager.TranslateToEnglish(_model.DescriptionTranslation) : GetDescriptionSafe();
		    _descriptionText.SetText(description);
		}
		
		/// <summary>
		/// The title font is assigned only when it differs from the default.
		/// </summary>
		private void UpdateFonts() {
			if (_isSealed)
			{
				_title.font = _sealedFont;
				_descriptionText.Font = _sealedFont;
			}
			else
			{
				if (_title.font != _defaultFont) _title.font = _defaultFont;
				_descriptionText.Font = _defaultFont;
			}
		}

		/// <summary>
		/// Example: Tier 3 shows "III" with the plain insignia; Tier 1 hides the container unless
		/// IsBravatorCard is set, which also uses the corrupt insignia.
		/// </summary>
		private void UpdateTier() {
			bool isBravator = _model.IsBravatorCard;
			bool showTierContainer = isBravator || _model.Tier > 1;
			_tierContainer.SetActive(showTierContainer);

			if (showTierContainer)
			{
				_tierText.text = _model.Tier.ToRoman();
				_tierImage.sprite = isBravator ? AssetBundleLoader.GetSprite("insigniabold_corrupt") : AssetBundleLoader.GetSprite("insigniabold");
			}
			else
			{
				_tierText.text = string.Empty;
			}
		}
		
		/// <summary>
		/// Universal cards use their own strategy; everything else goes through the default
		/// strategy with the mission flag. A FormatException from either falls back to the
		/// untranslated-format text and logs the card code.
		/// </summary>
		private string GetDescriptionSafe()
		{

			try
			{
				if (!string.IsNullOrEmpty(_model.UniversalCardTag))
				{
					return Bravator.Core.Domain.Helpers.GetCardDescriptionStrategies.UniversalCardDescriptionStrategy.GetDescription(_model, _card);
				}
				return Bravator.Core.Domain.Helpers.GetCardDescriptionStrategies.DefaultCardDescriptionStrategy.GetDescription(_model, _card, _playableCard, _hasMissionDescription, GameDataManager.Instance);
			}
			catch (FormatException)
			{
				string translation = LocalizationDataManager.Translate(_model.DescriptionTranslation);
				Debug.LogError($"GetDescription: Card {CardCode} description '{translation}' has invalid format parameters count!");
				return translation;
			}

		}

		/// <summary>
		/// A fraction's bottom image overrides the form's; the background icon is shown only when
		/// the form names one.
		/// </summary>
		private void CardFormUpdate(CardFormModel form) {
			BlackBack.gameObject.SetActive(form.DarkeningBackGround);

			SelectForm.sprite = AssetBundleLoader.GetSprite(form.OutlineImage);
			TopBackGround.sprite = AssetBundleLoader.GetSprite(form.TopImage);
			
			string bottomImage;
			if (!string.IsNullOrEmpty(_model.FractionCode))
			{
				FractionModel fractionModel = GameDataManager.Instance.Fractions[_model.FractionCode];
				bottomImage = fractionModel.CardBottomImage;
			}
			else
			{
				bottomImage = form.BottomImage;
			}
			
			bool hasBackgroundIcon = !string.IsNullOrEmpty(form.BottomImageBackgroundIcon);
			if (hasBackgroundIcon)
			{
				_bottomImageBackgroundIcon.sprite = AssetBundleLoader.GetSprite(form.BottomImageBackgroundIcon);
			}
			_bottomImageBackgroundIcon.gameObject.SetActive(hasBackgroundIcon);
			
			BottomBackGround.sprite = AssetBundleLoader.GetSprite(bottomImage);
		}

		private void CardTypeUpdate(CardFormModel cardFormModel)
		{
			bool hasTypeIcon = !string.IsNullOrEmpty(cardFormModel.TypeIcon);
			if (hasTypeIcon)
			{
				_cardTypeIcon.sprite = AssetBundleLoader.GetSprite(cardFormModel.TypeIcon);
			}
			_cardTypeIcon.gameObject.SetActive(hasTypeIcon);
			_cardTypeIconStub.SetActive(hasTypeIcon || CardBackgroundImageHasTypeIcon());
		}

		/// <summary>
		/// True for any non-Skill super type whose model has a fraction code or IsBravatorCard set.
		/// </summary>
		private bool CardBackgroundImageHasTypeIcon()
		{
			bool isNotFraction = _model.FractionCode == null;
			return GetCardSuperType() != CardSuperType.Skill && (!isNotFraction || _model.IsBravatorCard);
		}

		/// <summary>
		/// The counter hides when the use count is null or the card is sealed; only the campaign
		/// card supplies a remaining count.
		/// </summary>
		private void UpdateUseCount()
		{
			if (_card != null)
			{
				UseCounter.SetState(_card.UseCount, _card.RememberUseCountDuringCampaign, _card.UseCountLeft);
			}
			else
			{
				UseCounter.SetState(_model.UseCount, _model.RememberUseCountDuringCampaign);
			}

			UseCounter.gameObject.SetActive((_card != null ? _card.UseCount : _model.UseCount) != null && !_isSealed);
		}

		private void CardOnPriceChanged()
		{
			UpdatePrice();
		}

		private void PlayableCardOnCanPlayChanged()
		{
			UpdateIsPlayableView();
		}

		/// <summary>
		/// Outside the hand the price colour is left as it is.
		/// </summary>
		public void UpdateIsPlayableView()
		{
			if (InHand)
			{
				UpdatePriceColor();
			}
		}

		/// <summary>
		/// A price appears only for playable, unsealed, non-universal cards that are neither Skill
		/// nor Attack. IsBravatorCard cards show their corruption price with the corrupt cost icon;
		/// others show "X" or GetPrice with a colour.
		/// </summary>
		private void UpdatePrice()
		{
			bool showPrice = !_model.Unplayable && !_isSealed && _model.CardType != CardType.Skill && _model.CardType != CardType.Attack && string.IsNullOrEmpty(_model.UniversalCardTag);
			
			_priceContainer.SetActive(showPrice);
			
			if (showPrice)
			{
					
			    if (_model.IsBravatorCard)
			    {
					_price.text = _model.CorruptionPrice.ToString();
			        _priceImage.sprite = AssetBundleLoader.GetSprite("costcorrupt");
			    }
			    else
			    {
			        _price.text = _model.HasXPrice ? "X" : GetPrice().ToString();
			        _priceImage.sprite = AssetBundleLoader.GetSprite("cost");    
			        UpdatePriceColor();
			    }
			}
			else
			{
				_price.text = string.Empty;
			}
	
		}

		/// <summary>
		/// Priority: the playable card's gold price unless playability is ignored, then the
		/// campaign card's price, then the model's. Example: with no playable card and a card price
		/// of 4, the result is 4.
		/// </summary>
		private int GetPrice()
		{
			return _playableCard?.PlayPrice.GoldPrice != null && !_ignorePlayable ? _playableCard.PlayPrice.GoldPrice : _card?.Price ?? _model.Price;
		}

		/// <summary>
		/// Nullable comparisons are false when either side is null. Example: price 5 with 3 gold is
		/// red; price 2 against a card price of 4 with enough gold is green; otherwise white.
		/// </summary>
		private void UpdatePriceColor()
		{
			if (_ignorePlayable || !InHand)
			{
				_price.color = UiConstants.Colours.WhiteText;
				return;
			}
			
			int? price = _playableCard?.PlayPrice.GoldPrice;
			int gold = Core.MissionEnvironment.GoldService.CurrentGold;
			if (price > gold)
			{
				_price.color = UiConstants.Colours.RedSelectedCardText;
			}
			else if (_playableCard?.PlayPrice.GoldPrice < _card?.Price)
			{
				_price.color = UiConstants.Colours.GreenSelectedCardText;
			}
			else
			{
				_price.color = UiConstants.Colours.WhiteText;
			}
		}

		/// <summary>
		/// Super type derives from CardType; it builds the translation key and drives the type-icon
		/// check.
		/// </summary>
		private CardSuperType GetCardSuperType() => _model.CardType.ToSuperType();

		/// <summary>
		/// Unregisters so disabled cards never receive tooltip calls.
		/// </summary>
		private void OnDisable() => TooltipsWindowController.Instance.DeleteVictim(this);

		/// <summary>
		/// Also unregisters from the tooltip controller, as OnDisable does.
		/// </summary>
		public override void OnDestroy()
		{
			// Unsubscribe from events to prevent memory leaks.
			base.OnDestroy();

			if (_card != null)
			{
				_card.OnPriceChanged -= CardOnPriceChanged;
				_card.OnUseCountChanged -= CardOnUseCountChanged;
				_card.OnEnchantChanged -= CardOnEnchantChanged;
			}

			if (_playableCard != null)
			{
				_playableCard.OnPlayPriceChanged -= CardOnPriceChanged;
				_playableCard.OnCanPlayChanged -= PlayableCardOnCanPlayChanged;
				_playableCard.OnUseCountLeftChanged -= UpdateUseCount;
			}			
			
			TooltipsWindowController.Instance.DeleteVictim(this);
		}
		
		/// <summary>
		/// The old count is not needed because the counter is always rebuilt from the current
		/// values.
		/// </summary>
		private void CardOnUseCountChanged(int? oldUseCount) => UpdateUseCount();
		

		#region Another

		public void SetSelectedFormColor(Color color) => SelectForm.color = color;
		public void HideSelectForm() => SelectForm.gameObject.SetActive(false);
		public void ShowSelectedForm() => SelectForm.gameObject.SetActive(true);

		/// <summary>
		/// Picks a random hover image on each call; ResetImageToDefault restores the model's main
		/// image.
		/// </summary>
		public void TrySetHoverImage()
		{
			if (_model.HoverImages != null)
			{
				string[] collection = _model.HoverImages;
				Image.sprite = AssetBundleLoader.GetSprite(collection[RandomHelper.TrueRnd.Next(collection.Length)]);
			}
		}

		public void ResetImageToDefault()
		{
			Image.sprite = AssetBundleLoader.GetSprite(_model.Image);
		}

		/// <summary>
		/// Reactivates the description object first so the typed-out effect is visible.
		/// </summary>
		public void Say(string text)
		{
			if (_descriptionText.gameObject.activeSelf == false)
			{
				_descriptionText.gameObject.SetActive(true);
			}
			
			_descriptionText.SymbolsReadEffect(text, 0.1f);
		}

		public void ShowBordersHint() => _cardTileBordersHintComponent.Show(_model);
		public void HideBordersHint() => _cardTileBordersHintComponent.Hide();

		#endregion

		/// <summary>
		/// Overlay-canvas positions are already in screen space; otherwise the world position is
		/// projected through the main camera.
		/// </summary>
		public Vector3 GetPosition()
		{
			if (!_onOverlayCanvas)
			{
				return Camera.main.WorldToScreenPoint(BackGround.transform.position);
			}

			return BackGround.transform.position;
		}

		/// <summary>
		/// Only unsealed IsBravatorCard cards with a spell of type ReplaceCardInCampaign preview a
		/// card. The previewed card code is read from that spell's CardCode setting.
		/// </summary>
		private void TryShowTooltipCard()
		{
			if (!_model.IsBravatorCard || _isSealed)
				return;

			var replaceSpellCode = _model.Spells.FirstOrDefault(x => GameDataManager.Instance.Spells.GetItem(x).SpellType == SpellType.ReplaceCardInCampaign);
			if (replaceSpellCode == null)
				return;

			var spellModel = GameDataManager.Instance.Spells.GetItem(replaceSpellCode);
			var cardCode = spellModel.Settings[nameof(ReplaceCardInCampaign.CardCode)];
			TooltipCardPrefab.Instance.ShowTooltipPreviewCard(this, cardCode);
		}

		/// <summary>
		/// The offset points to the top corner toward the screen centre, scaled by the card scale
		/// and the resolution factor. Example: a 200x300 background at scale 1.2 on a 1920-wide
		/// screen with the victim at x 1500 gives an offset of (-120, 180).
		/// </summary>
		private Vector3 GetCardTooltipPosition()
		{
			float halfBackGroundWidth = BackGround.rectTransform.sizeDelta.x / 2f * transform.localScale.x;
			float halfBackGroundHeight = BackGround.rectTransform.sizeDelta.y / 2f * transform.localScale.y;

			Vector3 resultOffset = ToolTipVictimPositionOnScreen.x > Screen.width / 2f ? new Vector3(-halfBackGroundWidth, halfBackGroundHeight, 0f) : new Vector3(halfBackGroundWidth, halfBackGroundHeight, 0);
			Vector3 cardPosition = _onOverlayCanvas ? BackGround.transform.position : Camera.main.WorldToScreenPoint(BackGround.transform.position);
			return cardPosition + resultOffset * PlayerOptionsManager.Instance.ResolutionScaleFactor;
		}

		#endregion
	}
}
