/*
 * A single persistent instance manages tooltip panels for "victims". Hover victims raise mouse
 * enter and exit events, and their panels appear only after a delay timer fires. Static victims
 * get panels immediately. Panels come from a pooled ObjectContainer on the tooltip canvas and are
 * tracked per victim in _activeTooltipWindows. Every frame, each tracked set is repositioned and
 * its text is refreshed when the victim asks. Panels stack vertically by their scaled heights and
 * flip to the left when their anchor is right of screen center. Cards in hand use a separate
 * two-column layout.
 */
using System.Collections.Generic;
using SceneMain;
using SceneMain.Containers;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Utils;

public class TooltipsWindowController : MonoBehaviour
{
	[SerializeField] private Canvas _tooltipCanvas;
	[SerializeField] private TooltipsWindow _tooltipsWindowPrefab;

	/// <summary>
	/// Victim under the cursor, set as soon as the enter event fires, while its panels appear only
	/// after the delay timer fires.
	/// </summary>
	private ITooltipVictim _currentHoverVictim;
	/// <summary>
	/// Holds hover and static victims alike; GetIndexOffsetY reads heights from here, so a victim
	/// must be registered before positions are computed.
	/// </summary>
	private readonly Dictionary<ITooltipVictim, List<TooltipsWindow>> _activeTooltipWindows = new(10);
	private ObjectContainer<TooltipsWindow> _tooltipWindowsContainer;
	private Bravator.Core.Common.Timer _showHoverTooltipDelayTimer;

	public float TooltipSizeX => _tooltipsWindowPrefab.Width * PlayerOptionsManager.Instance.ResolutionScaleFactor;
	
	public static float TooltipScale => PlayerOptionsManager.Instance.AdditionalTooltipScale;

	public static TooltipsWindowController Instance { get; private set; }

	private void Start()
	{
		// The first controller to start becomes Instance and survives scene loads; later
		// duplicates destroy their game object.
		if (Instance == null)
		{
			Instance = this;
			_showHoverTooltipDelayTimer = new Bravator.Core.Common.Timer(Bravator.Core.GameData.GameDataManager.Instance.UiSettings.TooltipsVictimDelaySec, true);
			_tooltipWindowsContainer = new ObjectContainer<TooltipsWindow>(
				() => Instantiate(_tooltipsWindowPrefab),
				_tooltipCanvas.transform);
			DontDestroyOnLoad(this);
		}
		else if (this != Instance)
		{
			Destroy(gameObject);
		}
	}

	private void Update()
	{
		// Showing the hover panels happens before the loop below, because adding to the dictionary
		// while enumerating it would throw.
		if (_currentHoverVictim != null && _showHoverTooltipDelayTimer.TryStopOnTick(Time.deltaTime))
		{
			InitializeTooltipWindows(_currentHoverVictim);
		}

		foreach (var (victim, victimTooltipWindows) in _activeTooltipWindows)
		{
			if (victim.TextUpdateNeeded)
			{
				UpdateTooltipsText(victim, victimTooltipWindows);
			}

			UpdateTooltipWindowsPositions(victim, victimTooltipWindows);
		}
	}

	public void RegisterVictim(ITooltipVictim tooltipVictim)
	{
		tooltipVictim.OnMouseEnterEvent += ShowHoverTooltip;
		tooltipVictim.OnMouseExitEvent += HideHoverTooltip;
	}

	public void DeleteVictim(ITooltipVictim tooltipVictim)
	{
		// Victims are matched by Id rather than by reference.
		if (_currentHoverVictim?.Id == tooltipVictim.Id)
		{
			ClearHoverTooltips();
		}

		tooltipVictim.OnMouseEnterEvent -= ShowHoverTooltip;
		tooltipVictim.OnMouseExitEvent -= HideHoverTooltip;
	}

	public void RegisterStaticVictim(ITooltipVictim tooltipVictim)
	{
		// Shown immediately with no delay timer; Update keeps positioning them until
		// DeleteStaticVictim.
		var tooltipWindows = InitializeTooltipWindows(tooltipVictim);
		UpdateTooltipWindowsPositions(tooltipVictim, tooltipWindows);
	}

	public void DeleteStaticVictim(ITooltipVictim tooltipVictim)
	{
		DeactivateVictimWindows(tooltipVictim);
	}

	public void ClearAllTooltips()
	{
		// Hover panels are cleared first, which also stops the pending delay timer, then every
		// remaining set, including static ones, is returned to the pool.
		ClearHoverTooltips();

		foreach (var tooltipWindows in _activeTooltipWindows.Values)
		{
			foreach (var tooltipsWindow in tooltipWindows)
			{
				_tooltipWindowsContainer.DeactivateItem(tooltipsWindow);
			}
		}

		_activeTooltipWindows.Clear();
	}

	#region Event Handlers

	private void ShowHoverTooltip(object sender, System.EventArgs e)
	{
		if (_currentHoverVictim != null)
		{
			// Any previous hover is cleared first, even if the new victim turns out to have no
			// tooltips.
			ClearHoverTooltips();
		}

		var tooltipVictim = (ITooltipVictim) sender;
		if (tooltipVictim.Tooltips == null || tooltipVictim.Tooltips.Length == 0)
		{
			return;
		}

		_currentHoverVictim = tooltipVictim;
		_showHoverTooltipDelayTimer.Start();
	}

	private void HideHoverTooltip(object sender, System.EventArgs e)
	{
		// Returns early when no controller instance is set.
		if (Instance == null)
		{
			return;
		}

		// Exit events from a victim other than the current hover are ignored.
		if (sender is ITooltipVictim victim &&
		    victim.Id == _currentHoverVictim?.Id)
		{
			ClearHoverTooltips();
		}
	}

	#endregion

	private List<TooltipsWindow> InitializeTooltipWindows(ITooltipVictim tooltipVictim)
	{
		var victimTooltipWindows = new List<TooltipsWindow>();

		for (var i = 0; i < tooltipVictim.Tooltips.Length; i++)
		{
			var newWindow = _tooltipWindowsContainer.ActivateItem();
			newWindow.Init(tooltipVictim.Tooltips[i]);

			victimTooltipWindows.Add(newWindow);
		}

		// Dictionary.Add throws if the victim already has panels, so a victim's old set must be
		// deactivated before it is initialized again.
		_activeTooltipWindows.Add(tooltipVictim, victimTooltipWindows);
		return victimTooltipWindows;
	}

	private void UpdateTooltipWindowsPositions(ITooltipVictim tooltipVictim, List<TooltipsWindow> victimTooltipWindows)
	{
		if (VictimIsCardInHand(tooltipVictim, out var handCardPrefab))
		{
			UpdateHandCardVictimWindowsPositions(tooltipVictim, victimTooltipWindows, handCardPrefab);
		}
		else
		{
			UpdateCommonVictimWindowsPositions(tooltipVictim, victimTooltipWindows);
		}
	}

	private void UpdateHandCardVictimWindowsPositions(
		ITooltipVictim tooltipVictim,
		List<TooltipsWindow> victimTooltipWindows,
		HandCardPrefab handCardPrefab)
	{
		var mainCamera = Camera.main;
		for (var i = 0; i < victimTooltipWindows.Count; i++)
		{
			var tooltipPosition = GetTooltipPositionForHandCard(tooltipVictim, handCardPrefab, i, mainCamera);
			victimTooltipWindows[i].SetBackgroundPosition(tooltipPosition);
		}
	}

	private void UpdateCommonVictimWindowsPositions(ITooltipVictim tooltipVictim, List<TooltipsWindow> victimTooltipWindows)
	{
		// A zero ToolTipPositionOnScreen selects mouse mode, which anchors the stack to the
		// cursor.
		var isMouseMode = tooltipVictim.ToolTipPositionOnScreen == Vector3.zero;
		var basePosition = isMouseMode
			? GetStartPositionRelativeToMousePosition(tooltipVictim, victimTooltipWindows.Count)
			: tooltipVictim.ToolTipPositionOnScreen;
		var mousePosition = isMouseMode
			? Input.mousePosition
			: tooltipVictim.ToolTipVictimPositionOnScreen;

		for (var i = 0; i < victimTooltipWindows.Count; i++)
		{
			var currentWindow = victimTooltipWindows[i];
			var offsetY = GetIndexOffsetY(tooltipVictim, i);
			// Example: on a 1920-wide screen with the anchor at x 1500, which is above 960, each
			// panel shifts left by half its scaled width, so the stack sits left of the anchor.
			var horizontalOffset = mousePosition.x > Screen.width / 2f ?
				-currentWindow.HalfTheBackgroundHorizontalSize : currentWindow.HalfTheBackgroundHorizontalSize;
			var position = new Vector3(basePosition.x + horizontalOffset * PlayerOptionsManager.Instance.ResolutionScaleFactor, basePosition.y - offsetY, basePosition.z);
			currentWindow.SetBackgroundPosition(position);
		}
	}

	private Vector3 GetStartPositionRelativeToMousePosition(ITooltipVictim tooltipVictim, int numberOfWindows)
	{
		var mousePosition = Input.mousePosition;
		// In the right half of the screen the cursor offset is negated so the stack opens
		// leftward.
		var posX = mousePosition.x > Screen.width / 2f
			? -Bravator.Core.GameData.GameDataManager.Instance.UiSettings.TooltipMouseModeCursorOffset
			: Bravator.Core.GameData.GameDataManager.Instance.UiSettings.TooltipMouseModeCursorOffset;

		// In the upper half the stack hangs down from the cursor. In the lower half it is raised
		// by the total height of all panels, so it ends at the cursor: two panels of 100 and 80 at
		// factor 1 give 180.
		var posY = mousePosition.y > Screen.height / 2f
			? 0
			: GetIndexOffsetY(tooltipVictim, 0, numberOfWindows);

		return new Vector3(
			mousePosition.x + posX,
			mousePosition.y + posY);
	}

	private Vector3 GetTooltipPositionForHandCard(
		ITooltipVictim tooltipVictim,
		HandCardPrefab handCardPrefab,
		int tooltipIndex,
		Camera mainCamera)
	{
		// TargetScale is preferred over the current scale when it is set.
		var scale = handCardPrefab.TargetScale ?? handCardPrefab.transform.localScale.x;

		var cardPrefab = handCardPrefab.CardPrefab;

		// Distance from the card background to the card's tooltip anchor, scaled by the card
		// scale.
		var offset = (cardPrefab.ToolTipPositionOnScreen - cardPrefab.BackGround.transform.position) * scale;

		// Half a scaled tooltip width is added toward the screen center side, so panels sit beside
		// the card without overlapping it.
		var sideOffsetX = cardPrefab.ToolTipVictimPositionOnScreen.x > Screen.width / 2f
			? offset.x - TooltipSizeX * TooltipScale / 2f
			: offset.x + TooltipSizeX * TooltipScale / 2f;

		var middleTooltipsOffsetY = 0f;
		
		// With more than two tooltips the whole stack is raised by 100 × TooltipScale ×
		// ResolutionScaleFactor.
		if (cardPrefab.Tooltips.Length > 2)
		{
			middleTooltipsOffsetY = 100 * TooltipScale * PlayerOptionsManager.Instance.ResolutionScaleFactor;
		}
		
		Vector3 tooltipOffset;
		// The first three panels stack on one side. Later panels go to the mirrored side and stack
		// from index 3: index 4 is offset by panel 3's height only.
		if (tooltipIndex < 3)
		{
			var positionOffsetY = offset.y - GetIndexOffsetY(tooltipVictim, tooltipIndex);
			tooltipOffset = new Vector3(sideOffsetX, positionOffsetY + middleTooltipsOffsetY);
		}
		else
		{
			var positionOffsetY = offset.y - GetIndexOffsetY(tooltipVictim, 3, tooltipIndex);
			tooltipOffset = new Vector3(-sideOffsetX, positionOffsetY + middleTooltipsOffsetY);
		}

		// The card background is converted to screen space and the computed offset is added.
		return mainCamera.WorldToScreenPoint(cardPrefab.BackGround.transform.position) + tooltipOffset;
	}

	private void ClearHoverTooltips()
	{
		// Stopping the timer also cancels a hover whose delay has not yet run out; such a victim
		// has no dictionary entry, and Remove is then a no-op.
		_showHoverTooltipDelayTimer.Stop();
		if (_currentHoverVictim != null)
		{
			DeactivateVictimWindows(_currentHoverVictim);
			_currentHoverVictim = null;
		}
	}

	private void DeactivateVictimWindows(ITooltipVictim victim)
	{
		if (_activeTooltipWindows.TryGetValue(victim, out var tooltipWindows))
		{
			foreach (var tooltipWindow in tooltipWindows)
			{
				_tooltipWindowsContainer.DeactivateItem(tooltipWindow);
			}
		}

		_activeTooltipWindows.Remove(victim);
	}

	/// <summary>
	/// Sums HeightScaled over panels from startIndex up to but not including endIndex, then applies
	/// the resolution factor. Example: panels 50, 60 and 70 with end index 2 give 110 × factor.
	/// </summary>
	private float GetIndexOffsetY(ITooltipVictim tooltipVictim, int startIndex, int endIndex)
	{
		var result = 0f;
		for (var i = startIndex; i < endIndex; i++)
		{
			var tooltipWindow = _activeTooltipWindows[tooltipVictim][i];
			result += tooltipWindow.HeightScaled;
		}

		return result * PlayerOptionsManager.Instance.ResolutionScaleFactor;
	}

	private float GetIndexOffsetY(ITooltipVictim tooltipVictim, int index)
	{
		return GetIndexOffsetY(tooltipVictim, 0, index);
	}

	private static void UpdateTooltipsText(ITooltipVictim tooltipVictim, List<TooltipsWindow> victimTooltipWindows)
	{
		for (var i = 0; i < victimTooltipWindows.Count; i++)
		{
			// Window i takes tooltip i, so Tooltips must have at least as many entries as there
			// are windows.
			victimTooltipWindows[i].UpdateText(tooltipVictim.Tooltips[i].Title, tooltipVictim.Tooltips[i].Description);
		}
	}

	private static bool VictimIsCardInHand(ITooltipVictim tooltipVictim, out HandCardPrefab handCardPrefab)
	{
		handCardPrefab = null;
		// Only a card that is in hand and not disposing counts, and its hand prefab is looked up
		// by MissionId.
		if (tooltipVictim is CardPrefab cardPrefab && cardPrefab.InHand && !cardPrefab.IsDisposing)
		{
			handCardPrefab = MainController.Instance.HandController.GetHandCard(cardPrefab.MissionId);
			return true;
		}

		return false;
	}
}
