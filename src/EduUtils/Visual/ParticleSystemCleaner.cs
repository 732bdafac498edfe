// Once the particle system on its object stops playing, raises ParticleSystemDone once and
// destroys the object.
using UnityEngine;

namespace EduUtils.Visual
{
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private bool done;

        void Update()
        {
            if (done)
            {
                return;
            }
            ParticleSystem system = GetComponent<ParticleSystem>();
            if (system != null && system.isPlaying)
            {
                return;
            }
            done = true;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
