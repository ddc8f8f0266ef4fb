/*
 * Presents a question whose answers are campaign rewards, and reports the chosen answer once
 * through a callback supplied at construction.
 */
using System;
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class CampaignQuestion : IQuestion
    {
        private readonly Action<CampaignQuestion, CampaignAnswer> _onFinished;

        public QuestionModel Model { get; }
        public string Code => Model.Code;
        public string TitleKey => Model.TitleTranslation;
        public string DescriptionKey => Model.DescriptionTranslation;
        public string Image => Model.Image;
        public IAnswer[] Answers { get; }
        public bool IsPassed { get; private set; }

        public CampaignQuestion(QuestionModel model, CampaignAnswer[] answers, bool isPassed, Action<CampaignQuestion, CampaignAnswer> onFinished)
        {
            Model = model;
            Answers = answers.Cast<IAnswer>().ToArray();
            IsPassed = isPassed;
            _onFinished = onFinished;
        }

        /// <summary>
        /// Ignored when already passed or the index is out of range, so the callback fires at most
        /// once; with three answers, index 3 is ignored. IsPassed is set before the callback, so a
        /// call made from inside it returns early.
        /// </summary>
        public void FinishQuestion(int answerIndex)
        {
            if (IsPassed || answerIndex < 0 || answerIndex >= Answers.Length)
            {
                return;
            }

            IsPassed = true;
            _onFinished?.Invoke(this, (CampaignAnswer)Answers[answerIndex]);
        }
    }
}
