/*
 * One tooltip panel with a title, a description and an optional element view. Init scales the
 * panel by the global tooltip scale and fills both texts, hiding whichever is empty. It then sets
 * the background height to the texts' preferred heights plus the layout's vertical padding. The
 * controller stacks panels using HeightScaled, so Init must run before positions are computed.
 */
using SceneMain.Windows.ObjectInfo;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TooltipsWindow : MonoBehaviour
{
	[SerializeField] private Image _background;
	[SerializeField] private Image _border;
	[SerializeField] private TMPro.TextMeshProUGUI _title;
	[SerializeField] private TMPro.TextMeshProUGUI _description;
	[SerializeField] private VerticalLayoutGroup _verticalLayoutGroup;
	[SerializeField] private Image _elementImage;
	[SerializeField] private InfoElementComponent _elementComponent;

	/// <summary>
	/// Unscaled height from the last Init; UpdateText alone does not recompute it.
	/// </summary>
	private float _height;

	/// <summary>
	/// Example: title 30, description 70, padding 10 and 10 give _height 120; at y scale 1.5 this
	/// returns 180.
	/// </summary>
	public float HeightScaled => _height * transform.localScale.y;

	/// <summary>
	/// Unscaled background width; the controller multiplies it by its own scale factors.
	/// </summary>
	public float Width => _background.rectTransform.sizeDelta.x;
	/// <summary>
	/// Example: width 400 at x scale 1.5 gives 300.
	/// </summary>
	public float HalfTheBackgroundHorizontalSize => _background.rectTransform.sizeDelta.x * transform.localScale.x / 2f;

	public void Init(TooltipInfo tooltipInfo)
	{
		transform.localScale = Vector3.one * TooltipsWindowController.TooltipScale;
		UpdateText(tooltipInfo.Title, tooltipInfo.Description);
		TryUpdateElementView(tooltipInfo.ElementInfo);
		_height = _title.preferredHeight + _description.preferredHeight + _verticalLayoutGroup.padding.top + _verticalLayoutGroup.padding.bottom;
		_background.rectTransform.sizeDelta = new Vector2(_background.rectTransform.sizeDelta.x, _height);
	}

	public void SetBackgroundPosition(Vector3 position)
	{
		_background.transform.position = position;
	}

	public void UpdateText(string title, string description)
	{
		UpdateTextComponent(_title, title);
		UpdateTextComponent(_description, description);
	}

	private void UpdateTextComponent(TMPro.TextMeshProUGUI textComponent, string value)
	{
		var isNullOrEmpty = string.IsNullOrEmpty(value);
		textComponent.text = !isNullOrEmpty ? value : string.Empty;
		// Hiding an empty text lets the layout group skip it, and its preferredHeight still feeds
		// _height.
		textComponent.gameObject.SetActive(!isNullOrEmpty);
	}

	private void TryUpdateElementView(SceneMain.ElementInfo elementInfo)
	{
		// An element view shows only for a non-null info with a non-zero Code; otherwise the
		// border falls back to white and the element component is hidden.
		var hasElementView = elementInfo != null && elementInfo.Code != 0;
		var color = Color.white;
		if (hasElementView)
		{
			color = elementInfo.Color;
			
			_elementImage.sprite = AssetBundleLoader.GetSprite(elementInfo.TooltipImage, false);
			_elementImage.color = color;
			
			_elementComponent.UpdateElementIcons(elementInfo);
		}

		_border.color = color;
		_elementComponent.gameObject.SetActive(hasElementView);
	}
}
