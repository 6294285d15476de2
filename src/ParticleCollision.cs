/*
 * Extinguishes fires struck by this object's particles. For each collision event against the hit
 * object, it calls Extinguish on the collider's ExtinguishableFire component, if there is one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Reused across collisions: GetCollisionEvents fills it and returns how many entries are
    /// valid.
    /// </summary>
    List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        var events = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        for (int i = 0; i < events; i++)
        {
            Component c = m_CollisionEvents[i].colliderComponent;
            var extinguisher = c.GetComponent<ExtinguishableFire>();
            if (extinguisher != null)
            {
                extinguisher.Extinguish();
            }
        }
    }
}
