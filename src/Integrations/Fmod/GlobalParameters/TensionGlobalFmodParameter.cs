/*
 * Wraps the Tension global FMOD parameter, sending 0 for day and 1 for suspense. The constructor
 * looks up the id and starts at day.
 */
using FMOD.Studio;
namespace FmodIntegration.FmodGlobalParameters {
    public class TensionGlobalFmodParameter {
        private const string Name = "Tension";
        private readonly PARAMETER_ID _id;
        private int _value;

        public TensionGlobalFmodParameter() {
            _id = FmodHelper.GetGlobalParameterId(Name);
            SetDay();
        }

        public void SetDay() {
            _value = 0;
            FmodHelper.SetParameterById(_id, _value);
        }

        public void SetSuspense() {
            _value = 1;
            FmodHelper.SetParameterById(_id, _value);
        }
    }
}
