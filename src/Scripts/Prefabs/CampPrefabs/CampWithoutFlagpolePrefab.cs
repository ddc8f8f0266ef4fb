/*
 * Starts a camp's flag animation right after base initialization by enabling the animator and
 * firing its "Start" trigger.
 */
using Bravator.Core.Domain.Camps;

namespace SceneMain.Prefabs
{
    public class CampWithoutFlagpolePrefab : CampPrefabBase
    {
        public override void Init(IWarriorCamp camp)
        {
            base.Init(camp);
            _flagAnimator.enabled = true;
            _flagAnimator.SetTrigger("Start");
        }
    }
}
