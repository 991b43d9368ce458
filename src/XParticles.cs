using UnityEngine;

/// <summary>
/// Steers particles toward a SpiritCollider target. SetParticle sets the colour, material and
/// trigger collider, records the target position, and starts the system. Each LateUpdate reads the
/// particles into a static buffer, lerps them toward the target in XY while keeping this object's
/// z, and writes them back. The effect stops when a particle comes within 0.3 of the target, or
/// when particles were seen earlier and none remain. StopParticle then reports -1 to the target's
/// goal and clears the system.
/// </summary>
public class XParticles : MonoBehaviour
{

    private SpiritCollider spiritCollider { get; set; }
    Vector3 TargetPositionOrthographic;
    bool updateParticles = true;
    public ParticleSystem system;
    /// <summary>
    /// Shared by every XParticles instance. GetParticles copies at most as many particles as the
    /// array holds, so only one particle is read and moved per frame.
    /// </summary>
    private static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1];
    public float speed;
    public bool reached;
    public ParticleSystem IceParticles;
    bool gotCount = false;

    internal void SetParticle(SpiritCollider targ, Material mat, Color col)
    {
        reached = false;
        spiritCollider = targ;
        // The position is captured once, so if the target moves later, particles head for where it
        // was.
        TargetPositionOrthographic = targ.transform.position;

        var main = system.main;
        main.startColor = col;
        system.GetComponent<ParticleSystemRenderer>().material = mat;
        system.trigger.SetCollider(0, targ._collider2d);

        system.Play();
        updateParticles = true;
    }

    private void StopParticle()
    {
        reached = true;
        // Reports the arrival to the goal. The reached flag keeps this to one call until
        // SetParticle clears it again.
        spiritCollider._Goal.UpdateGoalValueWobble(-1);
        gotCount = false;
        system.Stop();
        system.SetParticles(particles, 0);
        updateParticles = false;
    }
    private void LateUpdate()
    {
        if (updateParticles)
        {
            int particlesCount = system.GetParticles(particles);
            for (int i = 0; i < particlesCount; i++)
            {
                ParticleSystem.Particle particle = particles[i];
                float distance = Vector2.Distance(TargetPositionOrthographic, particle.position);

                if (distance > 0)
                {
                    // The step is a fraction of the remaining distance. Example: speed 5 at 60 fps
                    // moves each particle about 5/60 ≈ 8% closer per frame, slowing as it nears.
                    Vector3 vec = Vector2.Lerp(particle.position, TargetPositionOrthographic, Time.deltaTime * speed);
                    vec.z = transform.position.z;
                    particle.position = vec;
                    particles[i] = particle;
                }

                // Marks that at least one particle has existed. The empty-system stop below can
                // then fire only on a later frame, when the count drops to zero.
                if (!gotCount)
                    gotCount = true;

                if (!reached && distance <= .3f)
                {
                    StopParticle();
                }
            }
            if (gotCount)
            {
                if (!reached && particlesCount <= 0)
                {
                    StopParticle();
                }
            }
            system.SetParticles(particles, particlesCount);
        }
    }

    internal void ActivateIcePS()
    {
        IceParticles.Play();
    }
}
