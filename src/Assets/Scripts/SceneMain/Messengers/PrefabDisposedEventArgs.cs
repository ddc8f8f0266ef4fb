/*
 * UI event raised when a prefab is disposed, carrying the entity's Guid and its EntityPrefabType
 * so listeners can tell which one it was.
 */
using System;
using Enums;
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class PrefabDisposedEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.PrefabDisposed;
        public Guid Id { get; }
        public EntityPrefabType Type { get; }

        public PrefabDisposedEventArgs(Guid id, EntityPrefabType type)
        {
            Id = id;
            Type = type;
        }
    }
}
