using System.Collections.Generic;
using UnityEngine;

// This script shows an example of how to assign a game object to an individual Particle.
[RequireComponent(typeof(ParticleSystem))]
public class AttachGameObjectsToParticles : MonoBehaviour
{
    /// <summary>
    /// Instantiated once per live particle and parented to the particle system, so local-space
    /// positions line up with the parent transform.
    /// </summary>
    public GameObject m_Prefab;

    List<GameObject> m_Instances = new List<GameObject>();
    ParticleSystem m_ParticleSystem;
    ParticleSystem.Particle[] m_Particles;

    // Create particles and array to keep track of Particles - The reraining code in this script assumes the array has been resized.
    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
        // Sized to maxParticles so GetParticles can return every live particle; raising
        // maxParticles at runtime would cap count at this old length.
        m_Particles = new ParticleSystem.Particle[m_ParticleSystem.main.maxParticles];
    }

    // Every frame, assign a game object to each Particle
    void LateUpdate()
    {
        // count is the number of live particles copied in; particle i drives instance i.
        int count = m_ParticleSystem.GetParticles(m_Particles);

        // See the Emission module of the Particle System to consider a faster alternative to Instantiate as it has proved costly

        // Instantiate any new GameObjects to represent each Particle
        while (m_Instances.Count < count)
        {
            // Instances are never destroyed, so the pool only grows, up to the peak particle
            // count.
            m_Instances.Add(GameObject.Instantiate(m_Prefab, m_ParticleSystem.transform));
        }

        // Keep track of whether the values in the particle system are in world or local space, to ensure we position the game objects correctly
        bool isWorldSpace = m_ParticleSystem.main.simulationSpace == ParticleSystemSimulationSpace.World;


        // Loops over every instance, not just count, so surplus ones get disabled when particles
        // die.
        for (int i = 0; i < m_Instances.Count; i++)
        {
            if (i < count)
            {
                // Update an active gameobject with the latest values from it's associated particle
                if (isWorldSpace)
                    m_Instances[i].transform.position = m_Particles[i].position;
                else
                    m_Instances[i].transform.localPosition = m_Particles[i].position;

                // Activate GameObjects where necessary - Objects can be disabled if Particles die before the instantiated game objects
                m_Instances[i].SetActive(true);
            }

            else
            {
                // Disable any unused GameObjects
                m_Instances[i].SetActive(false);
            }
        }
    }
}
