/*
 * Delegate that carries the id of an item to try to select; the constraint makes ids comparable
 * for equality.
 */
using System;

namespace SceneMain.Messengers
{
    public delegate void TrySelectEventHandler<T>(T id) where T : IEquatable<T>;
}
