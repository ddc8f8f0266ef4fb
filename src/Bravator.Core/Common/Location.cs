/*
 * Declares a class with no members, so its instances carry no data.
 */
namespace Bravator.Core.Common
{
    public class Location
    {
    }
}
