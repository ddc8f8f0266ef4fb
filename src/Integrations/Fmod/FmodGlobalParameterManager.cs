/*
 * Static holder for the faction, tension and clan global FMOD parameters. InitMission must run
 * before SetDay, SetSuspense or SetBravatorClanElement, because until then their fields are null.
 */
using FmodIntegration.FmodGlobalParameters;
using Bravator.Core.GameData.Enums;
namespace FmodIntegration {
    public static class FmodGlobalParameterManager {
        static FactionGlobalFmodParameter _factionGlobalFmodParameter;
        static BravatorClanGlobalFmodParameter _bravatorClanGlobalFmodParameter;
        static TensionGlobalFmodParameter _tensionGlobalFmodParameter;

        /// <summary>
        /// The first call constructs each wrapper, and each constructor looks up its parameter id.
        /// Later calls reuse the wrappers and reset their state: the new faction is sent, tension
        /// goes back to day and the clan is set to Earth3.
        /// </summary>
        public static void InitMission(int factionFmodId) {
            if (_factionGlobalFmodParameter == null) {
                _factionGlobalFmodParameter = new FactionGlobalFmodParameter(factionFmodId);
            } else {
                _factionGlobalFmodParameter.SetFaction(factionFmodId);
            }

            if (_tensionGlobalFmodParameter == null) {
                _tensionGlobalFmodParameter = new TensionGlobalFmodParameter();
            } else {
                _tensionGlobalFmodParameter.SetDay();
            }

            // A newly built clan wrapper sends no value, whereas the reset branch sends Earth3.
            if (_bravatorClanGlobalFmodParameter == null) {
                _bravatorClanGlobalFmodParameter = new BravatorClanGlobalFmodParameter();
            } else {
                _bravatorClanGlobalFmodParameter.SetBravatorClan(ElementCode.Earth3);
            }
        }

        public static void SetDay() {
            _tensionGlobalFmodParameter.SetDay();
        }

        public static void SetSuspense() {
            _tensionGlobalFmodParameter.SetSuspense();
        }

        public static void SetBravatorClanElement(ElementCode element) {
            _bravatorClanGlobalFmodParameter.SetBravatorClan(element);
        }
    }
}
