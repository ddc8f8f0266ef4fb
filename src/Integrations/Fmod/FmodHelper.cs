/*
 * Guards FMOD calls behind a lazy initialization check. The first call that succeeds sets
 * _isFmodInitialized for good. Each call that throws before then uses up one of five attempts and
 * logs an error. Once the attempts reach zero, CreateInstance returns a default EventInstance, the
 * PlayOneShot calls do nothing and GetGlobalParameterId returns a default PARAMETER_ID. The global
 * parameter classes get their ids here and later write values through SetParameterById.
 */
using System;
using FMOD;
using FMOD.Studio;
using FMODUnity;
using FmodIntegration.FmodParameters;
using UnityEngine;
namespace FmodIntegration {
    public static class FmodHelper {
        static bool _isFmodInitialized;
        /// <summary>
        /// Counts down on each failure; after five failures it reaches 0 and no further attempts
        /// are made.
        /// </summary>
        static int _tryInitCountLeft = 5;

        public static EventInstance CreateInstance(GUID guid) {
            if (_isFmodInitialized) {
                return RuntimeManager.CreateInstance(guid);
            }

            // Default instance, returned when the FMOD call throws or when no attempts remain.
            var result = new EventInstance();

            if (_tryInitCountLeft > 0) {
                try {
                    result = RuntimeManager.CreateInstance(guid);
                    _isFmodInitialized = true;
                } catch (Exception) {
                    InitializationFailed();
                }
            }

            return result;
        }

        public static void PlayOneShot(EventReference eventReference) {
            if (_isFmodInitialized) {
                RuntimeManager.PlayOneShot(eventReference);
                return;
            }

            if (_tryInitCountLeft > 0) {
                try {
                    RuntimeManager.PlayOneShot(eventReference);
                    _isFmodInitialized = true;
                } catch (Exception) {
                    InitializationFailed();
                }
            }
        }

        public static void PlayOneShot(GUID guid) {
            if (_isFmodInitialized) {
                RuntimeManager.PlayOneShot(guid);
                return;
            }

            if (_tryInitCountLeft > 0) {
                try {
                    RuntimeManager.PlayOneShot(guid);
                    _isFmodInitialized = true;
                } catch (Exception) {
                    InitializationFailed();
                }
            }
        }

        /// <summary>
        /// Releasing right after start lets FMOD free the instance once it stops. If FMOD could not
        /// be started, these calls go to the default instance from CreateInstance.
        /// </summary>
        public static void PlayOneShot(GUID guid, IFmodParameter parameter) {
            var instance = CreateInstance(guid);
            instance.setParameterByName(parameter.Name, parameter.Value);
            instance.start();
            instance.release();
        }

        public static PARAMETER_ID GetGlobalParameterId(string parameterName) {
            if (_isFmodInitialized) {
                var system = RuntimeManager.StudioSystem;
                system.getParameterDescriptionByName(parameterName, out var studioParameterDescription);
                return studioParameterDescription.id;
            }

            if (_tryInitCountLeft > 0) {
                try {
                    var system = RuntimeManager.StudioSystem;
                    system.getParameterDescriptionByName(parameterName, out var studioParameterDescription);
                    _isFmodInitialized = true;
                    return studioParameterDescription.id;
                } catch (Exception) {
                    InitializationFailed();
                }
            }

            return new PARAMETER_ID();
        }

        /// <summary>
        /// Unlike the other members, this never attempts initialization itself. Before a successful
        /// FMOD call the value is simply dropped and not stored anywhere.
        /// </summary>
        public static void SetParameterById(PARAMETER_ID parameterId, float factionFmodId) {
            if (!_isFmodInitialized) return;
            RuntimeManager.StudioSystem.setParameterByID(parameterId, factionFmodId);
        }

        /// <summary>
        /// Logs the count after decrementing it, so the fifth failure logs 0.
        /// </summary>
        private static void InitializationFailed() {
            _tryInitCountLeft--;
            Debug.LogError($"FmodHelper: Unable to start FMOD. Attempts left {_tryInitCountLeft}");
        }
    }
}
