using System;
using UnityEngine;

/// <summary>
/// Brings the scene's player in at the spawn point on Start: places it, activates it and tells
/// listeners which transform it is.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static event Action<Transform> PlayerSpawnedEvent;

    public GameObject player;
    public Transform spawnPoint;

    void Start()
    {
        Spawn();
    }

    public void Spawn()
    {
        Transform at = spawnPoint != null ? spawnPoint : transform;
        player.transform.position = at.position;
        player.transform.rotation = at.rotation;
        player.SetActive(true);

        if (PlayerSpawnedEvent != null)
            PlayerSpawnedEvent(player.transform);
    }
}
