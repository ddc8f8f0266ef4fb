/*
 * Question with translation keys, an image and answers; FinishQuestion takes the index of the
 * chosen answer in Answers.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IQuestion
    {
        string Code { get; }
        string TitleKey { get; }
        string DescriptionKey { get; }
        string Image { get; }
        IAnswer[] Answers { get; }
        bool IsPassed { get; }
        void FinishQuestion(int answerIndex);
    }
}
