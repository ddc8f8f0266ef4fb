/*
 * Modal window that presents the campaign's current question: translated title, description,
 * image, and one answer per configured button. A click resolves the question with that button's
 * index, then Close disposes the answer buttons, hides the window and raises OnClose. While
 * enabled, the window stays registered with the campaign messenger so that a campaign finish hides
 * it.
 */
using System;
using System.Collections.Generic;
using TMPro;
using CampaignEnvironment = Core.CampaignEnvironment;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Assets.Scripts.SceneMain.Prefabs.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs;
using SelectMenu;

namespace SceneMain.Windows
{
    public class QuestionWindow : MonoBehaviour, IWindowWithCloseEvent, IOnCampaignFinishedConsumer
    {
        /// <summary>
        /// Used as both scale values of the shared card preview in Awake.
        /// </summary>
        private const float CustomScale = 0.5f;

        [SerializeField]
        private List<AnswerButton> _answerButtons = new List<AnswerButton>(3);

        [SerializeField]
        private Image _image;

        [SerializeField]
        private TextMeshProUGUI _title;

        [SerializeField]
        private TextMeshProUGUI _description;

        [SerializeField]
        private CardPrefab _cardPrefab;

        [SerializeField]
        private LevelSelector _levelSelector;

        private IQuestion _currentQuestion;

        public event EventHandler OnClose;

        public void Awake()
        {
            _cardPrefab.SetCustomScaleData(CustomScale, CustomScale);

            foreach (AnswerButton answerButton in _answerButtons)
            {
                // The index is looked up with IndexOf when the button is clicked, so it is the
                // button's position in the list, the same index InitAnswers uses to pair buttons
                // with answers.
                answerButton.Button.onClick.AddListener(() => SelectQuestionAnswer(_answerButtons.IndexOf(answerButton)));
            }
        }

        /// <summary>
        /// Registration on every enable and removal on every disable make the messenger
        /// subscription last exactly as long as the window is active.
        /// </summary>
        public void OnEnable()
        {
            Register();
        }

        public void OnDisable()
        {
            CampaignEnvironment.CampaignMessenger.Remove(this);
        }

        /// <summary>
        /// Reads the question from the campaign service, so the campaign must have a current
        /// question when this is called. The stored reference is what a button click later
        /// finishes.
        /// </summary>
        public void ShowQuestion()
        {
            var question = CampaignEnvironment.CampaignService.Campaign.CurrentQuestion;
            _currentQuestion = question;

            _title.text = LocalizationDataManager.Translate(question.TitleKey);
            _description.text = LocalizationDataManager.Translate(question.DescriptionKey);
            _image.sprite = AssetBundleLoader.GetSprite(question.Image, false);
            InitAnswers(question.Answers);

            // A card preview still visible from an earlier show is hidden, together with its
            // tooltips, before the window appears.
            if (_cardPrefab.gameObject.activeSelf)
            {
                _cardPrefab.HideToolTips();
                _cardPrefab.gameObject.SetActive(false);
            }

            gameObject.SetActive(true);
        }

        /// <summary>
        /// The question is finished before Close runs, so it is already resolved by the time
        /// OnClose fires.
        /// </summary>
        private void SelectQuestionAnswer(int buttonIndex)
        {
            _currentQuestion.FinishQuestion(buttonIndex);
            _currentQuestion = null;
            Close();
        }

        /// <summary>
        /// Buttons past the answer count are hidden, and answers past the button count are never
        /// shown. Every shown button receives the same shared card preview.
        /// </summary>
        private void InitAnswers(IAnswer[] answer)
        {
            for (var i = 0; i < _answerButtons.Count; i++)
            {
	            if (i < answer.Length)
	            {
		            _answerButtons[i].Init(answer[i], _cardPrefab);
	            }
	            else
	            {
		            _answerButtons[i].Hide();
	            }
            }
        }

        /// <summary>
        /// Disposes every answer button, hidden ones included, before hiding the window and
        /// notifying OnClose listeners.
        /// </summary>
        public void Close()
        {
            foreach (var answerButton in _answerButtons)
            {
                answerButton.Dispose();
            }

            gameObject.SetActive(false);
            OnClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike Close, this only hides the window: buttons are not disposed and OnClose is not
        /// raised.
        /// </summary>
        public void OnCampaignFinished()
        {
            gameObject.SetActive(false);
        }

        public void Register()
        {
	        CampaignEnvironment.CampaignMessenger.Register(this);
        }
    }
}
