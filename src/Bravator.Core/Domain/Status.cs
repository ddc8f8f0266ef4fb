/*
 * Display data for a status: its code, image, title and description, which are fixed at
 * construction, and a counter that can be changed.
 */
namespace Bravator.Core.Domain
{
    public class Status
    {
        public Status(string code, string image, string title, string description, int counter, bool isStatic = false)
        {
            Code = code;
            Image = image;
            Title = title;
            Description = description;
            Counter = counter;
            IsStatic = isStatic;
        }

        public string Code { get; }
        public string Image { get; }
        public string Title { get; }
        public string Description { get; }
        public int Counter { get; set; }
        public bool IsStatic { get; }
    }
}
