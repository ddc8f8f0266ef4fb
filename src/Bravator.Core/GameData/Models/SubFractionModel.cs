/*
 * Sub-fraction holding its code, a title key and its list of card codes.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class SubFractionModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public List<string> Cards { get; set; }
    }
}
