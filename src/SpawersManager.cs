/*
 * Turns on the assigned key spawner component when EnableKeySpawner is called.
 */
using UnityEngine;

public class SpawersManager : MonoBehaviour
{
    public KeySpawner keyspawnerInstance;

    public void EnableKeySpawner()
    {
        keyspawnerInstance.enabled = true;
    }
}
