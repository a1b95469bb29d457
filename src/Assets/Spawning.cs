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
        Transform[] temporaryList = GetComponentsInChildren<Transform>();
        
        foreach (Transform spawnPointObjects in temporaryList)
        {
            SpawnPoints.Add(spawnPointObjects);
        }

        SpawnPoints.RemoveAt(0); //Deleting parent object from list

        timeToSpawn = Random.Range(minSpawnTime, maxSpawnTime);
        lastTimeSpawned = 0f;
    }

    void Spawn()
    {
        int spawnPointsCount = SpawnPoints.Count;
        int spawnPointIndex = Random.Range(0, spawnPointsCount);
        var spawnPosition = SpawnPoints[spawnPointIndex];

        Instantiate(ObjectToSpawn, spawnPosition.position, Quaternion.identity);
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad > lastTimeSpawned + timeToSpawn)
        {
            Spawn();
            lastTimeSpawned = Time.timeSinceLevelLoad;
            timeToSpawn = Random.Range(minSpawnTime, maxSpawnTime);
        }
    }
}
