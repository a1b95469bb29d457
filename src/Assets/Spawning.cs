/*
 * Spawns copies of ObjectToSpawn at a random child transform, waiting a new random interval
 * between minSpawnTime and maxSpawnTime after each spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawning : MonoBehaviour
{
    public GameObject ObjectToSpawn;
    public float minSpawnTime;
    public float maxSpawnTime;
    private float lastTimeSpawned;
    private float timeToSpawn;
    public List<Transform> SpawnPoints;

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform spawnPoint in GetComponentsInChildren<Transform>())
        {
            SpawnPoints.Add(spawnPoint);
        }

        // GetComponentsInChildren returns this object's own transform first, so it is removed to
        // leave only the children as spawn points.
        SpawnPoints.RemoveAt(0); //Deleting parent object from list

        timeToSpawn = Random.Range(minSpawnTime, maxSpawnTime);
        lastTimeSpawned = 0f;
    }

    void Spawn()
    {
        int spawnPointIndex = Random.Range(0, SpawnPoints.Count);
        var spawnPoint = SpawnPoints[spawnPointIndex];

        Instantiate(ObjectToSpawn, spawnPoint.position, Quaternion.identity);
    }

    void Update()
    {
        // lastTimeSpawned starts at 0, so a spawner enabled later than timeToSpawn seconds into
        // the level spawns on its first enabled frame.
        if (Time.timeSinceLevelLoad > lastTimeSpawned + timeToSpawn)
        {
            Spawn();
            lastTimeSpawned = Time.timeSinceLevelLoad;
            timeToSpawn = Random.Range(minSpawnTime, maxSpawnTime);
        }
    }
}
