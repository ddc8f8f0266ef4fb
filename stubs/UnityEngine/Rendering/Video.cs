// Stand-in for Unity's VideoPlayer and VideoClip: the player keeps its clip and play state; a blank clip lasts no time and nothing is shown.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length => 0d;
    }

    public sealed class VideoPlayer : Behaviour
    {
        [SerializeField] private VideoClip _clip;
        private bool _playing;

        public VideoClip clip
        {
            get => _clip;
            set
            {
                _clip = value;
                _playing = false;
            }
        }

        public bool isPlaying => _playing && _clip != null && _clip.length > 0d;

        public void Play() => _playing = true;
    }
}
