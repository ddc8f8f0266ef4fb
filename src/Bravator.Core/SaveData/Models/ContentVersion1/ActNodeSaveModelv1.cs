/*
 * Saved act node from content version 1: the save state of its pre-question and post-question.
 */
namespace Bravator.Core.SaveData.Models.ContentVersion1
{
    public class ActNodeSaveModelv1
    {
        public QuestionSaveModel PreQuestionSaveModel { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
    }
}
