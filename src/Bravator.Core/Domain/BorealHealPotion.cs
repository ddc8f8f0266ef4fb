/*
 * Immutable description of a heal potion: its title translation key, its image name and the health
 * it restores.
 */
namespace Bravator.Core.Domain
{
    public class BorealHealPotion
    {
        public BorealHealPotion(string titleTranslation, string image, int healthToRestore)
        {
            TitleTranslation = titleTranslation;
            Image = image;
            HealthToRestore = healthToRestore;
        }

        public string TitleTranslation { get; }
        public string Image { get; }
        public int HealthToRestore { get; }
    }
}
