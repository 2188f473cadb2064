/*
 * Destroys this object once its particle system is no longer alive.
 */
using UnityEngine;

public class ParticleSystemOneShot : MonoBehaviour
{
    void Update()
    {
        if (particleSystem.IsAlive())
            return;
        Destroy(gameObject);
    }
}
