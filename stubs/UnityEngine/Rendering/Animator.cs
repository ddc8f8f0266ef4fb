// Stand-in for Unity's Animator: keeps its parameters, speed, controller and the state last played; no clip is evaluated.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash, float normalizedTime)
        {
            this.fullPathHash = fullPathHash;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; }
        public float normalizedTime { get; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController _controller;
        private Dictionary<int, object> _parameters = new Dictionary<int, object>();
        private float _speed = 1f;
        private int _fullPathHash;
        private float _normalizedTime;

        public float speed
        {
            get => _speed;
            set => _speed = value;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller;
            set
            {
                _controller = value;
                _parameters.Clear();
                _fullPathHash = 0;
                _normalizedTime = 0f;
            }
        }

        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The layer argument is ignored here and a name without a dot is hashed under "Base
            // Layer.", while Unity searches the given layer (the first match for -1).
            Play(StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _fullPathHash = stateNameHash;
            _normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void StopPlayback()
        {
            // No recorded playback runs here, so the animator already follows the game's calls.
        }

        /// <summary>
        /// Any layer index reports the last state played here; Unity keeps one state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_fullPathHash, _normalizedTime);

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => _parameters[id] = value;
    }
}
