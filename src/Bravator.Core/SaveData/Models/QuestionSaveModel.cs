/*
 * Saved question state: its code, whether it was passed and the answers given.
 */
namespace Bravator.Core.SaveData.Models
{
    public class QuestionSaveModel
    {
        public string Code { get; set; }
        public bool IsPassed { get; set; }
        public AnswerSaveModel[] Answers { get; set; }
    }
}
