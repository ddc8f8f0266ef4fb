/*
 * Contract for objects that play a unit's animations in reply to its state changes, its turns to a
 * new direction and its destruction; because it is IDisposable, callers must dispose it when done.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Components.Animations
{
    public interface IAnimatorManager : IDisposable
    {
        void StateChanged(IState eState);
        void Rotated(Direction direction);
        void Destroyed();
    }
}
