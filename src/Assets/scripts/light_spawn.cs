using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class light_spawn : MonoBehaviour
{
    public GameObject prefabToSpawn;

    private float spawnInterval = 6f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SpawnPrefabRoutine());
    }

    // Coroutine to continuously spawn the prefab at intervals
    IEnumerator SpawnPrefabRoutine()
    {
        while (true)
        {
            // Spawn the prefab at the current position
            GameObject spawnedObject = Instantiate(prefabToSpawn, transform.position, Quaternion.identity);

           


            yield return new WaitForSeconds(spawnInterval);
        }
    }
}
