/*
 * A MonoBehaviour with no fields or methods of its own.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class ObstaclePrefab : MonoBehaviour
    {
    }
}
