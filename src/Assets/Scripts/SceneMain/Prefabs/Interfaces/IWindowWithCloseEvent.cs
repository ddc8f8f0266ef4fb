/*
 * Contract for windows that announce their closing through an OnClose event.
 */
using System;
namespace Assets.Scripts.SceneMain.Prefabs.Interfaces {
    public interface IWindowWithCloseEvent {
        event EventHandler OnClose;
    }
}
