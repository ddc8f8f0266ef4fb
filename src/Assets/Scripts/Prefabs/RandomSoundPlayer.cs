/*
 * Plays a random clip from Clips through Source, then waits a random MinTimeDelay to MaxTimeDelay
 * seconds before the next one; nothing plays while Clips is empty.
 */
using UnityEngine;

namespace SceneMain.Prefabs {
    public class RandomSoundPlayer : MonoBehaviour {
        public AudioSource Source;
        public AudioClip[] Clips;

        public float MinTimeDelay;
        public float MaxTimeDelay;

        private float _currentTime;

        public void Update() {
            if (Clips.Length < 1) {
                return;
            }

            // _currentTime starts at 0, so the first clip plays one frame after the timer first
            // drops below zero.
            if (_currentTime < 0) {
                AudioClip clip = Clips[Random.Range(0, Clips.Length)];
                Source.PlayOneShot(clip);

                _currentTime = Random.Range(MinTimeDelay, MaxTimeDelay);
            } else {
                _currentTime -= Time.deltaTime;
            }
        }

    } // RandomSoundPlayer
}
