/*
 * An item that can be selected and deselected locally, identified by a Guid whose type T must be
 * equatable.
 */
using System;

namespace SceneMain.Messengers
{
    public interface ILocalSelectable<T> where T : IEquatable<T>
    {
        T Guid { get; }
        void SelectLocal();
        void DeselectLocal();
    }
}
