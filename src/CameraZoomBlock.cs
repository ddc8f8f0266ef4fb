/*
 * Zooms an orthographic camera with the mouse wheel, with easing. While the wheel turns, the zoom
 * speed is set from the wheel delta. Once it stops, that last speed eases to zero over
 * CameraDownZoomSpeedTime. The new size is then clamped to the minimum and maximum orthographic
 * size in the game settings.
 */
using Bravator.Core.GameData;
using UnityEngine;
using Utils.Camera;

public class CameraZoomBlock
{
    private readonly Camera2DController _controller;

    private float _currentZoomSpeed;
    private float _currentZoomDownSpeedTime;
    private float _lastUpdatingZoomValue;

    /// <summary>
    /// Wheel values within ±0.01 count as no input.
    /// </summary>
    private bool _zoomIsUpdating => Input.GetAxis("Mouse ScrollWheel") > 0.01f ||
                                    Input.GetAxis("Mouse ScrollWheel") < -0.01f;

    public CameraZoomBlock(Camera2DController controller)
    {
        _controller = controller;
    }

    public void Update()
    {
        UpdateZoom();
    }

    private void UpdateZoom()
    {
        var settings = GameDataManager.Instance.Settings;
        if (_zoomIsUpdating)
        {
            // Restarts the easing timer, so easing starts over after each scroll.
            _currentZoomDownSpeedTime = 0;

            // Negated so that scrolling up, a positive axis value, shrinks orthographicSize and
            // zooms in.
            float zoomDiff = -Input.GetAxis("Mouse ScrollWheel") * settings.CameraZoomScrollMultiplier;
            _currentZoomSpeed = zoomDiff * settings.CameraZoomSpeed;
            _lastUpdatingZoomValue = _currentZoomSpeed;
        }
        else
        {
            // Elapsed time is capped at CameraDownZoomSpeedTime, so the lerp factor stops at 1 and
            // the speed stays at zero. For example, with a last speed of 0.4 and a time of 0.2 s,
            // the speed after 0.1 s is 0.2.
            if (_currentZoomDownSpeedTime < settings.CameraDownZoomSpeedTime)
            {
                _currentZoomDownSpeedTime += Time.deltaTime;
            }
            else
            {
                _currentZoomDownSpeedTime = settings.CameraDownZoomSpeedTime;
            }

            _currentZoomSpeed = Mathf.Lerp(_lastUpdatingZoomValue, 0f,
                _currentZoomDownSpeedTime / settings.CameraDownZoomSpeedTime);
        }

        float zoom = _controller.Camera.orthographicSize + _currentZoomSpeed;
        if (ZoomCheck(zoom))
        {
            _controller.Camera.orthographicSize = zoom;
            return;
        }

        // Out of range: the size snaps to whichever bound was crossed, rather than the move being
        // dropped.
        if (zoom > GameDataManager.Instance.Settings.MaxOrthographicSize)
        {
            _controller.Camera.orthographicSize = GameDataManager.Instance.Settings.MaxOrthographicSize;
            return;
        }

        if (zoom < GameDataManager.Instance.Settings.MinOrthographicSize)
        {
            _controller.Camera.orthographicSize = GameDataManager.Instance.Settings.MinOrthographicSize;
        }
    }


    private bool ZoomCheck(float zoom)
    {
        return zoom <= GameDataManager.Instance.Settings.MaxOrthographicSize &&
               zoom >= GameDataManager.Instance.Settings.MinOrthographicSize;
    }
}
