/*
 * Shows the preview picture for a unit model, loaded by its code, and reports whether the model is
 * not a boss and how wide the image appears.
 */
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class BravatorUnitPreviewPrefab : MonoBehaviour
{
    private const string PreviewImageFormat = "bravator_previews/{0}";

    [SerializeField] private Image _image;

    public BravatorModel Model { get; private set; }

    public bool IsSmallBravator => Model != null && !GameDataManager.Instance.BravatorBosses.HasItem(Model.Code);

    /// <summary>
    /// A rect 200 wide at scale 0.5 counts as 100.
    /// </summary>
    public float ImageWidth => _image.rectTransform.rect.width * _image.rectTransform.localScale.x;

    public void Init(BravatorModel model)
    {
        Model = model;
        _image.sprite = AssetBundleLoader.GetSprite(string.Format(PreviewImageFormat, model.Code), true);
    }
}
