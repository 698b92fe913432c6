/*
 * Spawns one enemy prefab under a parent transform every three seconds of scaled time.
 */
using UnityEngine;



public class EnemySpawner : MonoBehaviour
{
    public Transform parent;
    public float speed = 5f;
    public GameObject enemy;
    private float timer;
    private float nextSpawnTime = 3f;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        Spawn(enemy);

    }

    void Spawn(GameObject g)
    {
        if (timer >= nextSpawnTime)
        {
            Instantiate(g, transform.position, Quaternion.identity, parent);
            // Resetting to zero rather than subtracting drops any overshoot past the interval.
            timer = 0f;
        }
    }
}
