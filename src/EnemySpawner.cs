/*
 * Spawns random enemy prefabs near this object, at a random offset that is re-rolled every frame.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] enemies;
    public float spawnOffsetX = 5f;
    public float spawnOffsetY = 5f;
    private Vector3 offset;

    private void Start()
    {
        
    }
    private void Update()
    {
        offset = new Vector3(UnityEngine.Random.Range(-spawnOffsetX, spawnOffsetX), UnityEngine.Random.Range(-spawnOffsetY, spawnOffsetY), 0);
    }

    public void Spawn() 
    {
        foreach (GameObject enemy in enemies) 
        {
            // Runs once per array entry and picks a prefab at random each time, so repeats are
            // possible; all copies made in one call share the same offset.
            Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position + offset, Quaternion.identity);
    }
    }
}
