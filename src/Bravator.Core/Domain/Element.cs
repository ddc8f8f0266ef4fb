/*
 * An element code with a level; Neutral is a shared level-0 instance.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class Element
    {
        public static readonly Element Neutral = new Element(ElementCode.Neutral, 0);

        public Element(ElementCode code, int level)
        {
            Code = code;
            Level = level;
        }

        public ElementCode Code { get; }
        public int Level { get; }

        /// <summary>
        /// Converting a null element yields ElementCode.None rather than throwing.
        /// </summary>
        public static implicit operator ElementCode(Element element)
        {
            return element?.Code ?? ElementCode.None;
        }
    }
}
