/*
 * For prefabs with an animated damage view: one call reports that the damage animation has ended,
 * another shows the destroyed view.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IPrefabWithAnimatedDamageView
    {
        void DamageViewAnimationEnded();
        void SetDestroyView();
    }
}
