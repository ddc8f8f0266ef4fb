/*
 * Keeps the mission's item list and notifies item consumers through the messenger whenever an item
 * is added or removed.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;

namespace Bravator.Core.Domain.Services
{
    public class ItemService
    {
        private readonly MissionMessenger _messenger;

        public ItemService(MissionMessenger messenger)
        {
            _messenger = messenger;
        }

        public List<string> MissionItems { get; } = new List<string>();

        public void AddItem(string itemType)
        {
            // Duplicates are allowed, and each add is announced on its own.
            MissionItems.Add(itemType);
            _messenger.Send<IOnMissionItemAddedConsumer>(x => x.OnItemAdded(itemType));
        }

        public bool RemoveItem(string itemType)
        {
            // Removes one occurrence, and sends no message when the item was absent.
            if (!MissionItems.Remove(itemType))
            {
                return false;
            }
            _messenger.Send<IOnMissionItemRemovedConsumer>(x => x.OnItemRemoved(itemType));
            return true;
        }
    }
}
