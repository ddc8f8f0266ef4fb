/*
 * Each frame, copies all live particles, points each one's velocity at TargetPosition and writes
 * them back, with speed that grows with the particle's age and its distance from the target.
 */
using UnityEngine;

public class ParticleTargetMove : MonoBehaviour
{
    public float Speed;
    public ParticleSystem ParticleSystem;
    public Vector3 TargetPosition;


    public void Update()
    {
        UpdateParticle();
    }

    private void UpdateParticle()
    {
        var particles = new ParticleSystem.Particle[ParticleSystem.particleCount];
        ParticleSystem.GetParticles(particles);

        for (var i = 0; i < particles.Length; i++)
        {
            var t = particles[i].startLifetime - particles[i].remainingLifetime;
            // Magnitude is age × Speed × distance. A particle 0.5 s old and 4 units away, with
            // Speed 2, moves at 4 units per second, and the magnitude falls to zero at the target.
            var magnitude = t * (Speed * Vector3.Distance(TargetPosition, particles[i].position));
            particles[i].velocity = (TargetPosition - particles[i].position).normalized * magnitude;
        }

        ParticleSystem.SetParticles(particles, particles.Length);
    }
}
