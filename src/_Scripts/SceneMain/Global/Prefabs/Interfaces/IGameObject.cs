/*
 * Uses Unity's lowercase gameObject and transform names, so any MonoBehaviour meets this contract
 * without extra code.
 */
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IGameObject
    {
        GameObject gameObject { get; }
        Transform transform { get; }
    }
}
