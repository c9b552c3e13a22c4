/*
 * Spawns a copy of the Object prefab at the spawner's position; MoveObjects calls Spawn at each
 * turn end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject Object;

    void Start()
    {
         
    }

    void Update()
    {
         
    }

    public void Spawn()
    {
        Instantiate(Object, gameObject.transform.position, Quaternion.identity);
    }
}
