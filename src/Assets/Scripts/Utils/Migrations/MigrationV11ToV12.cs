/*
 * At version 11 exactly, rewrites the campaign's adviser questions and then records 12. The four
 * older per-faction adviser question codes, found in act nodes and at campaign level, become one
 * shared code with two explicit answer cards. The four adviser cards for the campaign's fraction
 * are added to its available cards. UpdateQuestion edits the question objects in place, so all
 * changes reach storage through one Save of the campaign model.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using Bravator.Core.SaveData.Models.ContentVersion10;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV11ToV12
    {
        private const int PrevContentVersion = 11;
        private const int NewContentVersion  = 12;

        private static readonly string _migrationName = $"MigrationV{PrevContentVersion}ToV{NewContentVersion}";

        /// <summary>
        /// The one code that replaces all four older question codes. What tells them apart now is
        /// the Answers array.
        /// </summary>
        private const string QuestionChooseAdviserCode = "question_choose_adviser";

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            if (!contentVersion.HasValue || contentVersion != PrevContentVersion)
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            if (!localStorage.TryLoad(SaveModelCode.Campaign, out CampaignSaveModelv10 campaignSaveModel))
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: CampaignSaveModel is empty!");
            }
            else
            {
                // Acts hold Nodes as a collection of node collections, so three loops reach every
                // node. Every node's non-null pre-question is passed on, and UpdateQuestion leaves
                // codes it does not know unchanged.
                foreach (var actSaveModel in campaignSaveModel.Acts)
                {
                    foreach (var actNodeSaveModels in actSaveModel.Nodes)
                    {
                        foreach (var actNodeSaveModel in actNodeSaveModels)
                        {
                            if (actNodeSaveModel.PreQuestionSaveModel != null)
                            {
                                UpdateQuestion(actNodeSaveModel.PreQuestionSaveModel);
                                Debug.Log($"{_migrationName} - {nameof(Migrate)}: APPLIED: node.{nameof(actNodeSaveModel.PostQuestionSaveModel)} updated!");
                            }
                        }
                    }
                }

                // The campaign-level question gets the same rewrite as the node questions.
                if (campaignSaveModel.PostQuestionSaveModel != null)
                {
                    UpdateQuestion(campaignSaveModel.PostQuestionSaveModel);
                    Debug.Log($"{_migrationName} - {nameof(Migrate)}: APPLIED: CampaignSaveModel.{nameof(campaignSaveModel.PostQuestionSaveModel)} updated!");
                }

                // Cards are appended with no check for duplicates, so a list that already holds
                // one of them ends up with two copies. Fraction codes other than "medieval" and
                // "arabian" get no cards.
                if (campaignSaveModel.FractionCode == "medieval")
                {
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_medieval_economy");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_medieval_castle");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_medieval_rune");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_medieval_warrior");
                }
                else if (campaignSaveModel.FractionCode == "arabian")
                {
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_arabian_weapon");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_arabian_dictate");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_arabian_architect");
                    campaignSaveModel.AvailableCampaignCards.Add("adviser_arabian_influence");
                }

                // A single save after all edits. An exception before this point leaves storage
                // untouched and the version at 11.
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: APPLIED: CampaignSaveModel updated!");
            }

            // Raised even when there was no campaign to update.
            localStorage.SaveContentVersion(NewContentVersion);
            Debug.Log($"{_migrationName} - {nameof(Migrate)}: FINISHED!");
        }

        /// <summary>
        /// Changes the model in place. Any code not in the switch, including the new shared code,
        /// is left as it is.
        /// </summary>
        private static void UpdateQuestion(QuestionSaveModel questionSaveModel)
        {
            var questionCode = questionSaveModel.Code;
            switch (questionCode)
            {
                // For example, "Medieval_Choose_Adviser_A_B" becomes question_choose_adviser with
                // answers adviser_medieval_economy and adviser_medieval_castle. The A_B codes get
                // the first two advisers of the fraction and the C_D codes get the last two.
                case "Medieval_Choose_Adviser_A_B":
                    questionSaveModel.Code = QuestionChooseAdviserCode;
                    questionSaveModel.Answers = new AnswerSaveModel[]
                    {
                        new AnswerSaveModel { CardCode = "adviser_medieval_economy" },
                        new AnswerSaveModel { CardCode = "adviser_medieval_castle" },
                    };
                    break;
                case "Medieval_Choose_Adviser_C_D":
                    questionSaveModel.Code = QuestionChooseAdviserCode;
                    questionSaveModel.Answers = new AnswerSaveModel[]
                    {
                        new AnswerSaveModel { CardCode = "adviser_medieval_rune" },
                        new AnswerSaveModel { CardCode = "adviser_medieval_warrior" },
                    };
                    break;
                case "Arabian_Choose_Adviser_A_B":
                    questionSaveModel.Code = QuestionChooseAdviserCode;
                    questionSaveModel.Answers = new AnswerSaveModel[]
                    {
                        new AnswerSaveModel { CardCode = "adviser_arabian_weapon" },
                        new AnswerSaveModel { CardCode = "adviser_arabian_dictate" },
                    };
                    break;
                case "Arabian_Choose_Adviser_C_D":
                    questionSaveModel.Code = QuestionChooseAdviserCode;
                    questionSaveModel.Answers = new AnswerSaveModel[]
                    {
                        new AnswerSaveModel { CardCode = "adviser_arabian_architect" },
                        new AnswerSaveModel { CardCode = "adviser_arabian_influence" },
                    };
                    break;
            }
        }
    }
}
