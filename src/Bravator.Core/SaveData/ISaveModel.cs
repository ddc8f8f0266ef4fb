/*
 * Empty marker interface; ILocalStorage's typed save and load methods accept only classes
 * implementing it.
 */
namespace Bravator.Core.SaveData
{
    public interface ISaveModel
    {
    }
}
