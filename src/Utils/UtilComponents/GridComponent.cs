/*
 * Labels every map point with its coordinates as a debug overlay, toggled with F8 when cheats are
 * enabled. The first toggle creates one GridPoint prefab per point under this transform and keeps
 * its Text in _pointTexts; later toggles only activate or deactivate those labels. DrawPoints
 * writes the labels and, when _showDefenceInfo is set, adds defence data for points that are
 * defence sources. While the grid is shown, an OnGUI button refreshes the labels.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace Utils.UtilComponents
{
    public class GridComponent : MonoBehaviour
    {
        public GameObject GridPoint;

        [SerializeField]
        private bool _showDefenceInfo;

        private bool _showGrid;
        /// <summary>
        /// Null until the grid is first built; Update relies on this to build it only once.
        /// </summary>
        private Dictionary<Point, Text> _pointTexts;

        public void OnGUI()
        {
            // The refresh button exists only while the grid is shown, which also means _pointTexts
            // has been built.
            if (!_showGrid)
            {
                return;
            }

            int height = Screen.height;
            // The font size is 2% of screen height using integer division, so a 1080 px screen
            // gives 21.
            var style = new GUIStyle
            {
                alignment = TextAnchor.UpperLeft,
                fontSize = height * 2 / 100,
                normal = { textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f) }
            };
            if (GUILayout.Button("<<< Show POINTS >>>", style))
            {
                DrawPoints();
            }
        }

        public void Update()
        {
            if (GameDataManager.Instance.Settings.CheatsEnabled && Input.GetKeyDown(KeyCode.F8))
            {
                _showGrid = !_showGrid;
                if (_showGrid)
                {
                    if (_pointTexts == null)
                    {
                        CreateGrid();
                    }

                    ShowGrid();
                    DrawPoints();
                }
                else
                {
                    HideGrid();
                }
            }
        }

        private void CreateGrid()
        {
            var map = Core.MissionEnvironment.MissionDataManager.Mission.Map;
            // Points run from -XLength to +XLength inclusive, hence twice the length plus one;
            // XLength 3 gives 7 columns, x from -3 to 3.
            int xLength = map.XLength * 2 + 1;
            int yLength = map.YLength * 2 + 1;
            // Capacity is set to the exact point count.
            _pointTexts = new Dictionary<Point, Text>(xLength * yLength);
            for (var x = 0; x < xLength; x++)
            {
                for (var y = 0; y < yLength; y++)
                {
                    var point = new Point(x - map.XLength, y - map.YLength);
                    var ins = Instantiate(GridPoint, Map2DHelper.ConvertToMapPoint(point), Quaternion.identity);
                    // Passing false keeps the converted map position as the local position under
                    // this transform.
                    ins.transform.SetParent(transform, false);
                    var text = ins.GetComponentInChildren<Text>();
                    _pointTexts.Add(point, text);
                }
            }
        }

        private void ShowGrid()
        {
            foreach (var pair in _pointTexts)
            {
                pair.Value.gameObject.SetActive(true);
            }
        }

        private void DrawPoints()
        {
            foreach (KeyValuePair<Point, Text> pair in _pointTexts)
            {
                pair.Value.text = pair.Key.ToString();
                if (_showDefenceInfo)
                {
                    //Только для отладки!
                    Direction direction = pair.Key.GetPointDirection();
                    // The point's direction selects which sector's defence sources are checked.
                    var currentSectorInfo = Core.MissionEnvironment.MissionStatisticService.DefenceStatistic.Sectors[direction];
                    if (currentSectorInfo.DefenceSources.ContainsKey(pair.Key))
                    {
                        // Added on a new line in rich-text red, showing the direction and the
                        // value stored for that point.
                        pair.Value.text += Environment.NewLine + $"<color=red>{direction} ({currentSectorInfo.DefenceSources[pair.Key]})</color>";
                    }
                }
            }
        }

        private void HideGrid()
        {
            foreach (var pair in _pointTexts)
            {
                pair.Value.gameObject.SetActive(false);
            }
        }
    }
}
