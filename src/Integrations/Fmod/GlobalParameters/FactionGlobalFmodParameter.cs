/*
 * Wraps the Faction global FMOD parameter. The constructor looks up the id once and sends the
 * initial faction value; SetFaction sends later ones.
 */
using FMOD.Studio;
namespace FmodIntegration.FmodGlobalParameters {
    public class FactionGlobalFmodParameter {
        private const string Name = "Faction";
        private readonly PARAMETER_ID _id;

        public FactionGlobalFmodParameter(int factionFmodId) {
            _id = FmodHelper.GetGlobalParameterId(Name);
            SetFaction(factionFmodId);
        }

        public void SetFaction(int factionFmodId) {
            FmodHelper.SetParameterById(_id, factionFmodId);
        }
    }
}
