/*
 * Plays FMOD one-shot sounds when the pointer hovers over or clicks the object. It answers both
 * EventSystem pointer events for UI and OnMouse callbacks for colliders, and every path runs only
 * while AutoPlay is set and ends in PlayClip.
 */
using FmodIntegration;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils.UtilComponents
{
    public class AudioTrigger : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
    {
        public EventReference HoverEvent;
        public EventReference ClickEvent;
        public AudioClip[] EnterClips;
        public AudioClip[] ClickClips;

        /// <summary>
        /// Gates all four automatic handlers; PlayClip does not check it, so callers can trigger a
        /// sound directly.
        /// </summary>
        public bool AutoPlay;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (AutoPlay)
            {
                PlayClip(HoverEvent);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (AutoPlay)
            {
                PlayClip(ClickEvent);
            }
        }

        public void OnMouseDown()
        {
            if (AutoPlay)
            {
                PlayClip(ClickEvent);
            }
        }

        public void OnMouseEnter()
        {
            if (AutoPlay)
            {
                PlayClip(HoverEvent);
            }
        }

        public void PlayClip(EventReference eventReference)
        {
            // An unassigned event reference plays nothing.
            if (!eventReference.IsNull)
            {
                FmodHelper.PlayOneShot(eventReference);
            }
        }
    }
}
