/*
 * Saved answer to a question, identified by its card code.
 */
namespace Bravator.Core.SaveData.Models
{
    public class AnswerSaveModel
    {
        public string CardCode { get; set; }
    }
}
