/*
 * Draws an on-screen readout of frame time, FPS and the current quality level from a smoothed
 * frame time that Update maintains and OnGUI reads.
 */
using UnityEngine;

namespace Utils
{
    public class ShowFps : MonoBehaviour
    {
        float _deltaTime = 0.0f;

        public void Update()
        {
            // Moves the average 10% toward the latest frame time, so an average of 0.020 and a
            // frame of 0.030 give 0.021.
            _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;
        }

        public void OnGUI()
        {
            int hight = Screen.height;
            var style = new GUIStyle();
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = hight * 2 / 100;
            style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            float msec = _deltaTime * 1000.0f;
            float fps = 1.0f / _deltaTime;
            GUILayout.Label(string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps), style);
            GUILayout.Label("Quality level: " + QualitySettings.GetQualityLevel(), style);
        }
    }
}
