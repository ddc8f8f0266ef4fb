/*
 * Screen resolution with value equality on Width and Hight, including matching == and !=
 * operators.
 */
namespace Bravator.Core.GameData.Models
{
    public class ResolutionModel
    {
        public int Width { get; set; }
        public int Hight { get; set; }

        public ResolutionModel()
        {
        }

        public ResolutionModel(int width, int hight)
        {
            Width = width;
            Hight = hight;
        }

        public override bool Equals(object obj) => obj is ResolutionModel other && Width == other.Width && Hight == other.Hight;
        /// <summary>
        /// Equal resolutions hash to the same value; the operators go through static object.Equals,
        /// so two nulls compare equal and null against a value does not.
        /// </summary>
        public override int GetHashCode() => (Width * 397) ^ Hight;
        public static bool operator ==(ResolutionModel left, ResolutionModel right) => Equals(left, right);
        public static bool operator !=(ResolutionModel left, ResolutionModel right) => !Equals(left, right);
    }
}
