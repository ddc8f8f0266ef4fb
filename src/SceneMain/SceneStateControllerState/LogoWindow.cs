/*
 * Switches between two logo screens. ShowLogoJB shows the still logo with its background and hides
 * the video surface. ShowLogoCR hides both, shows the video surface, starts playback and returns
 * the clip length in seconds so the caller can time the next step. Start wires the skip button to
 * the scene state controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class LogoWindow : MonoBehaviour
{
    [SerializeField] private VideoPlayer _videoPlayer;
    [SerializeField] private Image _logoJB;
    [SerializeField] private RawImage _logoCR;
    [SerializeField] private Image _backGround;
    [SerializeField] private Button _skipButton;

    public void Start()
    {
        _skipButton.onClick.AddListener(SceneMain.SceneStateController.Instance.CloseLogoOnClick);
    }


    public void ShowLogoJB()
    {
        _logoJB.gameObject.SetActive(true);
        _backGround.gameObject.SetActive(true);
        _logoCR.gameObject.SetActive(false);
    }
    public void ShowLogoCR(out float clipLength)
    {
        _logoJB.gameObject.SetActive(false);
        _backGround.gameObject.SetActive(false);
        _logoCR.gameObject.SetActive(true);
        _videoPlayer.Play();

        clipLength = (float)_videoPlayer.clip.length;
    }
}
