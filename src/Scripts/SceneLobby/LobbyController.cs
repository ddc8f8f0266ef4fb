/*
 * Animates the lobby intro: a fade to black with a camera zoom and side objects sliding apart,
 * then the mission select window and a fade back in. Choosing a mission or Continue runs a final
 * fade and loads the "Main" scene. Each fade is a coroutine started by name, so renaming FadeIn,
 * FadeOut or FadeInFinal breaks their string-based StartCoroutine calls without a compile error.
 * Each fade uses the elapsed time divided by LerpTimeSec as its interpolation factor.
 */
using System.Collections;
using Bravator.Core.Domain.Environments;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SceneLobby
{
    public class LobbyController : MonoBehaviour
    {
        /// <summary>
        /// Saved when Start is clicked and restored after the zoom, so the camera is back in place
        /// for the mission select window.
        /// </summary>
        private Vector3 _startCameraPosition;
        /// <summary>
        /// World units added to or subtracted from each object's current x on every step, so the
        /// target keeps moving and objects drift rather than settling on a point.
        /// </summary>
        private int _objectsShift = 500;
        /// <summary>
        /// Time scale for all fades: the factor reaches 1 after 20 seconds, when the colour lands
        /// exactly on its target and the loop ends.
        /// </summary>
        private float LerpTimeSec = 20f;
        
        public Transform MainCamera;
        public Transform MainCameraZoomedPosition;
        
        public GameObject MainWindow;
        public GameObject MainWindowBackground;
        public GameObject MissionSelectWindow;

        public Button ContinueButton;
        public Button Mission1Button;
        public Button Mission2Button;
        public Button Mission3Button;
        public Button AltMission1Button;
        public Button AltMission2Button;
        public Button AltMission3Button;

        public Image FadeImage;
        public Image FadeFullImage;
        
        public Transform[] ObjectsGoesLeft;
        public Transform[] ObjectsGoesRight;
        
        public void Start()
        {
            ContinueButton.gameObject.SetActive(true);
        }

        public void OnCLick_Start()
        {
            _startCameraPosition = MainCamera.position;
            
            StartCoroutine("FadeIn");
        }

        public void OnCLick_Continue()
        {
            StartCoroutine("FadeInFinal");
        }

        public IEnumerator FadeIn() 
        {
            var aimColour = Color.black;
            FadeImage.enabled = true;
            var timeStartedLerping = Time.time;
            
            var timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
            // Color.Lerp clamps its factor, so once 20 s have passed the colour equals black and
            // the loop ends. Before that, each step moves part of the remaining way; at 10 s the
            // factor is 0.5, so the colour covers half the remaining distance per step.
            while (FadeImage.color != aimColour)
            {
                timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
                
                FadeImage.color = Color.Lerp(FadeImage.color, aimColour, timeSinceStarted);
                // The full-screen overlay appears only after 19 s (factor above 0.95) and is faded
                // toward black from there.
                if (timeSinceStarted > .95)
                {
                    FadeFullImage.enabled = true;
                    FadeFullImage.color = Color.Lerp(FadeFullImage.color, aimColour, timeSinceStarted);

                }
                
                //Camera go ahead
                MainCamera.position = Vector3.Lerp(MainCamera.position, MainCameraZoomedPosition.position, timeSinceStarted);
                
                //Background objects move aside
                foreach (var objGoRight in ObjectsGoesRight)
                {
                    // With a factor of 0.1, the object moves 50 units per step (0.1 × 500), and
                    // the step grows as time passes.
                    Vector3 aimPosition = new Vector3(objGoRight.position.x + _objectsShift, objGoRight.position.y, objGoRight.position.z);
                    objGoRight.position = Vector3.Lerp(objGoRight.position, aimPosition, timeSinceStarted);    
                }
                foreach (var objGoLeft in ObjectsGoesLeft)
                {
                    Vector3 aimPosition = new Vector3(objGoLeft.position.x - _objectsShift, objGoLeft.position.y, objGoLeft.position.z);
                    objGoLeft.position = Vector3.Lerp(objGoLeft.position, aimPosition, timeSinceStarted);
                }

                // Steps are paced by fixed updates, not rendered frames.
                yield return new WaitForFixedUpdate();
            }
            // At this point the screen is fully black, so swapping windows and resetting the
            // camera cannot be seen before FadeOut reveals them.
            FadeFullImage.enabled = false;
            LoadCampaignSelectWindow();
            MainCamera.position = _startCameraPosition;
            StartCoroutine("FadeOut");
        }
        
        public IEnumerator FadeOut() 
        {
            var aimColour = new Color(0, 0, 0, 0);
            var timeStartedLerping = Time.time;
            var timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
            while (FadeImage.color != aimColour)
            {
                timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
                var lerpColour = Color.Lerp(FadeImage.color, aimColour, timeSinceStarted);
                FadeImage.color = lerpColour;
                yield return new WaitForFixedUpdate();
            }
            FadeImage.enabled = false;
        }

        private void LoadCampaignSelectWindow()
        {
            // Hides the second and third missions and their alternates; Mission1 and AltMission1
            // keep whatever state they already had.
            Mission2Button.gameObject.SetActive(false);
            Mission3Button.gameObject.SetActive(false);
            AltMission2Button.gameObject.SetActive(false);
            AltMission3Button.gameObject.SetActive(false);
            
            MissionSelectWindow.SetActive(true);
            MainWindow.SetActive(false);
            MainWindowBackground.SetActive(false);
        }

        public void OnCLick_SelectMission1() { StartCoroutine("FadeInFinal"); }
        public void OnCLick_SelectMission2() { StartCoroutine("FadeInFinal"); }
        public void OnCLick_SelectMission3() { StartCoroutine("FadeInFinal"); }

        public IEnumerator FadeInFinal()
        {
            var aimColour = Color.black;
            FadeImage.enabled = true;
            var timeStartedLerping = Time.time;
            
            var timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
            while (FadeImage.color != aimColour)
            {
                timeSinceStarted = (Time.time - timeStartedLerping) / LerpTimeSec;
                
                // The unclamped lerp does not cap the factor at 1, unlike the clamped lerp in
                // FadeIn and FadeOut.
                var lerpColour = Color.LerpUnclamped(FadeImage.color, aimColour, timeSinceStarted);
                
                FadeImage.color = lerpColour;
                // Once the factor exceeds 0.5 (after 10 s) the loop stops yielding, so its
                // remaining steps run within one frame before the scene loads.
                if (!(timeSinceStarted > .5))
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            SceneManager.LoadScene("Main");
        }
        
    }
}
