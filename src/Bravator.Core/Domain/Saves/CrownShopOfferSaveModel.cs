/*
 * One saved crown-shop offer: card code, crown price and whether it was bought.
 */
namespace Bravator.Core.Domain.Saves
{
    public class CrownShopOfferSaveModel
    {
        public string CardCode { get; set; }
        public int CrownPrice { get; set; }
        public bool IsSold { get; set; }
    }
}
