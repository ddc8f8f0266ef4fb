/*
 * Relays Unity pointer enter and exit on this object as plain C# events, so listeners need no
 * EventSystems interface; each event fires with this controller as sender and empty arguments.
 */
namespace SceneMain
{
    using System;
    using Bravator.Core.Domain;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using EventHandler = System.EventHandler;

    public class DeckController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public event EventHandler OnPointerEnterEvent;
        public event EventHandler OnPointerExitEvent;

        public void OnPointerEnter(PointerEventData eventData)
        {
            this.OnPointerEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.OnPointerExitEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
