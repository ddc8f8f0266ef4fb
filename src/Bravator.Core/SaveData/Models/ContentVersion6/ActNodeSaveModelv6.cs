/*
 * Saved act node for content version 6, with the same pre- and post-question fields as
 * ActNodeSaveModelv1.
 */
namespace Bravator.Core.SaveData.Models.ContentVersion6
{
    public class ActNodeSaveModelv6
    {
        public QuestionSaveModel PreQuestionSaveModel { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
    }
}
