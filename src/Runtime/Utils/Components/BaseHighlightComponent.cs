/*
 * Base for highlightable sprites. It tints the SpriteRenderer for area effects and outlines it by
 * moving it onto a layer given by OutlineRenderController, holding at most one outline channel at
 * a time. The collider of type T can be turned on or off; if no collider is assigned, those calls
 * are ignored.
 */
using UnityEngine;
using SceneMain;

public abstract class BaseHighlightComponent<T> : Global.EntityPrefab, IHighlight
    where T : Collider2D
{
    [SerializeField] protected T Collider2D;

    /// <summary>
    /// The renderer is fetched on the first read, and that read also records the object's starting
    /// layer. A value assigned through the setter is used as given, and the getter then records no
    /// layer.
    /// </summary>
    public SpriteRenderer Image
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<SpriteRenderer>();
                _initialLayer = _image.gameObject.layer;
            }

            return _image;
        }
        set => _image = value;
    }

    private SpriteRenderer _image;
    private int _initialLayer;
    /// <summary>
    /// Undefined means no channel is held.
    /// </summary>
    private OutlineChannels _reservedChannelCode;


    public void TurnAreaEffectOn(Color color)
    {
        Image.color = color;
    }

    public void TurnAreaEffectOff()
    {
        Image.color = Color.white;
    }

    /// <summary>
    /// Any channel already held is released before the new one is taken, so repeated calls keep
    /// only one. The object's layer changes before the channel is reserved.
    /// </summary>
    public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color = null,
        int[] additionalCullingMaskLayers = null)
    {
        if (_reservedChannelCode != OutlineChannels.Undefined)
        {
            MainController.Instance.OutlineRenderController.ReleaseOutlineChannel(_reservedChannelCode);
        }

        _reservedChannelCode = channelCode;
        Image.gameObject.layer = MainController.Instance.OutlineRenderController.GetOutlineLayer(channelCode);
        MainController.Instance.OutlineRenderController.ReserveOutlineChannel(channelCode, color,
            additionalCullingMaskLayers);
    }

    public void TurnSelectedEffectOff()
    {
        if (_reservedChannelCode != OutlineChannels.Undefined)
        {
            // Restores the layer recorded by the Image getter, then releases the channel. If no
            // channel is held, nothing happens.
            Image.gameObject.layer = _initialLayer;
            MainController.Instance.OutlineRenderController.ReleaseOutlineChannel(_reservedChannelCode);
            _reservedChannelCode = OutlineChannels.Undefined;
        }
    }

    public void EnableCollider2D()
    {
        if (Collider2D != null)
        {
            Collider2D.enabled = true;
        }
    }

    public void DisableCollider2D()
    {
        if (Collider2D != null)
        {
            Collider2D.enabled = false;
        }
    }
}
