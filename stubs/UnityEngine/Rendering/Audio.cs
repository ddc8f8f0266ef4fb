// Stand-in for Unity's AudioSource and AudioClip: the source keeps its clip and play state; no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        private bool _playing;

        public AudioClip clip
        {
            get => _clip;
            set => _clip = value;
        }

        public bool isPlaying => _playing && _clip != null;

        /// <summary>
        /// Unlike Unity, a clip here never finishes.
        /// </summary>
        public void Play() => _playing = true;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
            }
        }
    }
}
