// Base of components that report when the particle system on their object is done.
using UnityEngine;

namespace EduUtils.Visual
{
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemDelegate(ParticleSystemEvent target);

        public event ParticleSystemDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            if (ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
        }
    }
}
