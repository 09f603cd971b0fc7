/*
 * Every spawnRate seconds spawns three copies of the enemy prefab, each at its own random
 * horizontal viewport position.
 */
using UnityEngine;

public class enemySpawner : MonoBehaviour
{
    public GameObject enemy;
    public float spawnRate = 3f;
    private float randomX;
    private Vector2 spawnLocation;
    private float nextSpawn;

    void Update()
    {
        // Level 1 enemy spawner
        if (Time.time > nextSpawn)
        {
            nextSpawn = Time.time + spawnRate;
            // Viewport x runs from 0 to 1 across the screen, so values from -2 to 2 can land well
            // outside the camera view on either side; the spawner's own y is passed as the
            // viewport y.
            randomX = Random.Range(-2.0f, 2.0f);
            spawnLocation = Camera.main.ViewportToWorldPoint(new Vector2(randomX, transform.position.y));
            Instantiate(enemy, spawnLocation, Quaternion.identity);

            nextSpawn = Time.time + spawnRate;
            randomX = Random.Range(-2.0f, 2.0f);
            spawnLocation = Camera.main.ViewportToWorldPoint(new Vector2(randomX, transform.position.y));
            Instantiate(enemy, spawnLocation, Quaternion.identity);

            nextSpawn = Time.time + spawnRate;
            randomX = Random.Range(-2.0f, 2.0f);
            spawnLocation = Camera.main.ViewportToWorldPoint(new Vector2(randomX, transform.position.y));
            Instantiate(enemy, spawnLocation, Quaternion.identity);
        }
    }
}
