/*
 * Places one copy of the chicken prefab at the position of each spawn point when the scene starts;
 * Spawn can be called again to add another full set.
 */
using UnityEngine;

public class ChickenSpawnPointController : MonoBehaviour
{
    public GameObject[] spawnPoints;

    public GameObject chickenPrefab;

    // Start is called before the first frame update
    void Start()
    {
        Spawn();
    }

    void FixedUpdate()
    {

    }

    public void Spawn()
    {
        foreach (var spawnPoint in this.spawnPoints)
        {
            Object.Instantiate(chickenPrefab, spawnPoint.transform.position, Quaternion.identity);
        }
    } 
}
