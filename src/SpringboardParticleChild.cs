/*
 * Returns the parent effect to its pool when this child's particle system stops.
 */
using UnityEngine;

public class SpringboardParticleChild : MonoBehaviour
{
    public SpringboardImpactParticles Parent;
    public void OnParticleSystemStopped()
    {
        Parent.ReturnToPool();
    }
}
