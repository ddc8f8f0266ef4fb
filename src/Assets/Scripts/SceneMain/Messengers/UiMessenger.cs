/*
 * Static front for one UiMessengerObject that registers consumers by UiEvent, dispatches event
 * args and sends per-frame tick events. Start creates the messenger and End drops it. Between End
 * and the next Start, Remove, Invoke and the tick methods do nothing.
 */
using Bravator.Core.Domain.Messengers;
using SceneMain.Messengers.Observers;

namespace SceneMain.Messengers
{
    public static class UiMessenger
    {
        private static UiMessengerObject _messenger;
        public static UiMessengerObject Instance => _messenger;

        public static void Start()
        {
            _messenger = new UiMessengerObject();
        }

        public static void End()
        {
            _messenger = null;
        }

        public static void Register<TEventArgs>(UiEvent eventEnum, IConsumer<TEventArgs, UiEvent> consumer) 
            where TEventArgs : IEventArgs<UiEvent>
        {
            // Has no null guard, so Register must come after Start.
            _messenger.Register(eventEnum, consumer);
        }

        public static void Remove(UiEvent eventEnum, IDisposableConsumer consumer)
        {
            _messenger?.Remove(eventEnum, consumer);
        }

        public static void Invoke<TEventArgs>(TEventArgs eventArgs) where TEventArgs : IEventArgs<UiEvent>
        {
            _messenger?.Invoke(eventArgs);
        }

        public static void UiTick(float gameSpeed, float deltaTime)
        {
            if (_messenger == null)
            {
                return;
            }
            
            // Cached state from the previous call is cleared before the tick reaches its
            // consumers.
            _messenger.ResetCache();
            _messenger.Invoke(new UiTickEventArgs(gameSpeed, deltaTime));
        }
        
        public static void UiMissionTick(float gameSpeed, float deltaTime)
        {
            if (_messenger == null)
            {
                return;
            }
            
            _messenger.ResetCache();
            _messenger.Invoke(new UiMissionTickEventArgs(gameSpeed, deltaTime));
        }
        
        public class UiMessengerObject : BaseMessenger<UiEvent>
        {
            /// <summary>
            /// A separate handler set for animation speed changes, cleared together with the base
            /// cache.
            /// </summary>
            public HashSetEventHandler<AnimationSpeedChangedEventArgs> AnimationSpeedChangedEventHandler { get; }

            public UiMessengerObject()
            {
                AnimationSpeedChangedEventHandler = new HashSetEventHandler<AnimationSpeedChangedEventArgs>();
            }

            public override void ResetCache()
            {
                base.ResetCache();
                AnimationSpeedChangedEventHandler.ResetCache();
            }

            /// <summary>
            /// Returns the enum's integer value as the index the base messenger asks for.
            /// </summary>
            protected override int GetIndex(UiEvent eventEnum) => (int) eventEnum;
        }
    }
}
