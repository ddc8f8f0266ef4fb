namespace Bravator.Core.Domain
{
    public class Status
    {
        public Status(string code, string image, string title, string description, int counter = 0)
        {
            Code = code;
            Image = image;
            Title = title;
            Description = description;
            Counter = counter;
        }

        public string Code { get; }
        public string Image { get; }
        public string Title { get; }
        public string Description { get; }
        public int Counter { get; set; }
    }
}
