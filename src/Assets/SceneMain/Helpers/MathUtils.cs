/*
 * Geometry helpers for card display. They compute a quadratic Bézier point, a fanned offset for a
 * card in the hand, and a compass direction between two 2D points. The three-argument layout
 * overload reads the offsets from the UI settings and delegates to the full overload. The class
 * derives from MonoBehaviour, but all its members are static.
 */
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Helpers
{
    public class MathUtils : MonoBehaviour
    {
        /// <summary>
        /// Quadratic Bézier (1-t)²·p0 + 2(1-t)t·p1 + t²·p2; t=0 gives p0, t=1 gives p2, and t=0.5
        /// gives 0.25·p0 + 0.5·p1 + 0.25·p2.
        /// </summary>
        public static Vector3 GetCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            float tinv = 1 - t;
            float ut2 = t * t;
            return tinv * tinv * p0 + 2 * tinv * t * p1 + ut2 * p2;
        }

        public static Vector3 GetCardFormationPosition(int cellIndex, int cellCount, float scale)
        {
            return GetCardFormationPosition(
                cellIndex,
                cellCount,
                GameDataManager.Instance.UiSettings.HandCardOffsetX,
                GameDataManager.Instance.UiSettings.HandCardOffsetY,
                GameDataManager.Instance.UiSettings.HandCardOffsetZRotate,
                scale);
        }

        /// <summary>
        /// The result packs x offset, negated drop and negated z rotation. Example: 4 cards,
        /// offsetX 10, offsetY 2, rotate 5, scale 1 give indices 0..3 as (-15,-2,5), (-5,0,0),
        /// (5,0,0), (15,-2,-5).
        /// </summary>
        public static Vector3 GetCardFormationPosition(int cellIndex, int cellCount, float offsetX, float offsetY,
            float offsetZRotate, float scale = 1f)
        {
            float ax = 0f;
            float ay = 0f;
            float az = 0f;
            // Makes the index 1-based so it can be compared with the middle card number.
            cellIndex++;

            bool isEven = cellCount % 2 == 0;

            float defaultPointX = isEven ? -offsetX / 2f : 0f;
            // For an even count the middle is the left card of the centre pair, placed at
            // -offsetX/2; for an odd count it is the exact centre at x 0. For example, 4 cards
            // give 2 and 5 cards give 3.
            int defaultCellIndex = isEven ? cellCount / 2 : (int)Mathf.Ceil((float)cellCount / 2);

            if (isEven)
            {
                if (cellIndex > defaultCellIndex)
                {
                    int ind = cellIndex - defaultCellIndex;
                    // Subtracting one keeps the first card right of the centre pair level with it,
                    // mirroring the left side.
                    ay = (Mathf.Abs(ind) - 1) * offsetY * scale;
                    ax = (defaultPointX + offsetX * ind) * scale;
                    az = (ind - 1) * offsetZRotate;
                }

                if (cellIndex == defaultCellIndex)
                {
                    ay = Mathf.Abs(cellIndex - defaultCellIndex) * offsetY;
                    ax = defaultPointX * scale;
                    az = 0;
                }

                if (cellIndex < defaultCellIndex)
                {
                    int ind = cellIndex - defaultCellIndex;
                    ay = Mathf.Abs(ind) * offsetY * scale;
                    ax = (defaultPointX + offsetX * ind) * scale;
                    az = ind * offsetZRotate;
                }
            }
            else
            {
                if (cellIndex > defaultCellIndex)
                {
                    int ind = cellIndex - defaultCellIndex;
                    ay = Mathf.Abs(cellIndex - defaultCellIndex) * offsetY * scale;
                    ax = offsetX * ind * scale;
                    az = offsetZRotate * ind;
                }

                if (cellIndex == defaultCellIndex)
                {
                    // The centre card of an odd hand drops by half offsetY. For 3 cards with
                    // offsetY 2 the outputs are (-10,-2,5), (0,-1,0), (10,-2,-5).
                    ay = offsetY / 2f * scale;
                    ax = defaultPointX;
                    az = 0;
                }

                if (cellIndex < defaultCellIndex)
                {
                    int ind = cellIndex - defaultCellIndex;
                    ay = Mathf.Abs(cellIndex - defaultCellIndex) * offsetY * scale;
                    ax = offsetX * ind * scale;
                    az = offsetZRotate * ind;
                }
            }

            return new Vector3(ax, -ay, -az);
        }

        public static Direction GetDirection(Vector2 from, Vector2 to)
        {
            // The 2D difference is laid onto the XZ plane, with y becoming z, before being mapped
            // to a Direction.
            return new Vector3(to.x - from.x, 0f, to.y - from.y).GetDirection();
        }
    }
}
