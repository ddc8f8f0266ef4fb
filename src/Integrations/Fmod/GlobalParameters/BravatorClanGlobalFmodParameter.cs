/*
 * Wraps the BravatorClan global FMOD parameter and looks up its id once, at construction.
 */
using FMOD.Studio;
using Bravator.Core.GameData.Enums;
namespace FmodIntegration.FmodGlobalParameters {
    public class BravatorClanGlobalFmodParameter {
        private const string Name = "BravatorClan";
        private readonly PARAMETER_ID _id;

        public BravatorClanGlobalFmodParameter() {
            _id = FmodHelper.GetGlobalParameterId(Name);
        }

        public void SetBravatorClan(ElementCode elementCode) {
            // FMOD values are offset by one from the enum, so an element whose integer value is 0
            // is sent as 1.
            var fmodElement = (int) elementCode + 1;
            FmodHelper.SetParameterById(_id, fmodElement);
        }
    }
}
