/*
 * Common contract for FMOD event wrappers that can be stopped; BattleFmodEventInstance and
 * DayFmodEventInstance implement it.
 */
using FMOD;
using FMODUnity;
using FmodIntegration;
using UnityEngine;
public interface IFmodEventInstance {
    void Stop();
}
