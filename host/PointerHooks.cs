using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    // Stands in for the scene asset's EventTrigger: the public methods that the asset wires to the pointer entering and
    // leaving an object (Enter, Exit: a hand card's Event_OnMouseOver, the redraw button's OnMouse_Enter) and to a drag
    // beginning and ending on it (BeginDrag, EndDrag: a hand card's Event_BeginDrag, Event_EndDrag) are called on those
    // events of their object.
    public class PointerHooks : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler
    {
        private static readonly string[] Enter = { "Event_OnMouseOver", "OnMouse_Enter", "OnEnterBtnAudio" };
        private static readonly string[] Exit = { "Event_OnMouseExit", "OnMouse_Exit" };
        private static readonly string[] BeginDrag = { "Event_BeginDrag" };
        private static readonly string[] EndDrag = { "Event_EndDrag" };

        public Component Target;

        public static void Wire(Component component)
        {
            if (Hook(component.GetType(), Enter) == null && Hook(component.GetType(), Exit) == null
                || component.GetComponents<PointerHooks>().Any(h => h.Target == component))
            {
                return;
            }
            component.gameObject.AddComponent<PointerHooks>().Target = component;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Call(Enter);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Call(Exit);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Call(BeginDrag);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Call(EndDrag);
        }

        private void Call(string[] names)
        {
            if (Target != null && Hook(Target.GetType(), names) is MethodInfo method)
            {
                try
                {
                    method.Invoke(Target, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        private static MethodInfo Hook(Type type, string[] names)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => names.Contains(m.Name) && m.GetParameters().Length == 0);
        }
    }
}
