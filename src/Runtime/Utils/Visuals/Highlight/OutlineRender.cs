/*
 * Draws outlines. A camera renders chosen layers into a screen-sized RenderTexture, and a RawImage
 * shows it through a material built from the RenderOutline shader graph. Init must run first.
 * Activate and Deactivate switch the camera and image together, and while active, the texture is
 * rebuilt whenever the screen size changes. UpdateColor sets the outline colour, falling back to
 * the default.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Camera))]
public class OutlineRender : MonoBehaviour
{
    /// <summary>
    /// Must run before the other methods, which use the camera and material created here. The
    /// screen size fields start at 0, so the first TryUpdateRenderTexture always builds a texture.
    /// </summary>
    public void Init(Color defaultColor, int defaultCullingMaskLayer)
    {
        _sourceCamera = GetComponent<Camera>();

        var shader = Shader.Find("Shader Graphs/RenderOutline");

        _material = new Material(shader);
        _rawImage.material = _material;

        _defaultColor = defaultColor;

        TryUpdateRenderTexture();
        _isActive = false;
        _sourceCamera.enabled = false;
        _rawImage.enabled = false;
        _defaultCullingMaskLayer = defaultCullingMaskLayer;
        // The mask starts with only the default layer: layer 8 gives 1 << 8 = 256.
        _sourceCamera.cullingMask = 1 << _defaultCullingMaskLayer;
    }

    public void Update()
    {
        if (_isActive)
        {
            TryUpdateRenderTexture();
        }
    }

    private void TryUpdateRenderTexture()
    {
        // If the screen size is unchanged, the current texture is kept.
        if (_currentScreenWidth == Screen.width && _currentScreenHeight == Screen.height)
        {
            return;
        }

        // The old texture's GPU resources are released before it is replaced.
        if (_sourceCamera.targetTexture != null)
        {
            _sourceCamera.targetTexture.Release();
        }

        _currentScreenHeight = Screen.height;
        _currentScreenWidth = Screen.width;
        // Uses a 16-bit depth buffer and 32-bit ARGB colour.
        var renderTexture =
            new RenderTexture(_currentScreenWidth, _currentScreenHeight, 16, RenderTextureFormat.ARGB32);
        _sourceCamera.targetTexture = renderTexture;
        _material.SetTexture(_mainTextureId, renderTexture);
        _rawImage.texture = renderTexture;
    }

    /// <summary>
    /// Ignored while already active, so the colour and layers can change only after Deactivate. The
    /// mask is rebuilt from the default layer, and each extra layer adds its bit. The default layer
    /// is skipped so its bit is not added twice: default 8 with extras [8, 9] gives 256 + 512 =
    /// 768.
    /// </summary>
    public void Activate(Color? color, int[] additionalCullingMaskLayers = null)
    {
        if (_isActive)
        {
            return;
        }

        UpdateColor(color);
        _sourceCamera.cullingMask = 1 << _defaultCullingMaskLayer;

        if (additionalCullingMaskLayers != null)
        {
            foreach (var layer in additionalCullingMaskLayers)
            {
                if (layer != _defaultCullingMaskLayer)
                {
                    _sourceCamera.cullingMask += 1 << layer;
                }
            }
        }

        _isActive = true;
        _sourceCamera.enabled = true;
        _rawImage.enabled = true;
    }

    public void Deactivate()
    {
        if (!_isActive)
        {
            return;
        }

        _isActive = false;
        _sourceCamera.enabled = false;
        _rawImage.enabled = false;
    }

    public void UpdateColor(Color? color)
    {
        // A null colour means the default. A colour equal to the current one is not sent to the
        // material again.
        var nextColor = color ?? _defaultColor;

        if (_currentColor == nextColor)
        {
            return;
        }

        _material.SetColor(_colorId, nextColor);
        _currentColor = nextColor;
    }

    private Material _material;
    private Color _defaultColor;
    private Color _currentColor;

    private Camera _sourceCamera;
    [SerializeField] private RawImage _rawImage;
    private readonly int _mainTextureId = Shader.PropertyToID("_MainTex");
    private readonly int _colorId = Shader.PropertyToID("_OutlineColor");
    private int _defaultCullingMaskLayer;
    private bool _isActive;

    private int _currentScreenWidth;
    private int _currentScreenHeight;
}
