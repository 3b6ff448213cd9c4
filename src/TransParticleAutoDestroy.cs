/*
 * Destroys its own GameObject as soon as the attached ParticleSystem has no live particles.
 */
using UnityEngine;

public class TransParticleAutoDestroy : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (!ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
