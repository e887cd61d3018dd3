/*
 * Renders a portrait of the player into targetTexture on demand: the camera stays disabled, and
 * Render runs once the player spawns and again on each equipment change, after the camera moves to
 * portraitPoint relative to the player.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PortraitCamera : MonoBehaviour 
{    
    public CameraPoint portraitPoint;
    Transform player;
    Camera camera;
    public RenderTexture targetTexture;

    void Awake()
    {
        camera = GetComponent<Camera>();
        camera.enabled = false;

        camera.targetTexture = targetTexture;

        Spawner.PlayerSpawnedEvent += OnPlayerSpawned;
    }

    public void TakeSnapshot()
    {
        // Snapshots requested before any spawn are skipped.
        if (player == null)
            return;

        transform.position = player.TransformPoint(portraitPoint.LocalPosition);
        transform.rotation = player.transform.localRotation * portraitPoint.LocalRotation;

        camera.Render();
    }

    void OnEquipmentChanged(params EQUIP_SLOT[] slotType)
    {
        TakeSnapshot();
    }

    void OnPlayerSpawned(Transform t)
    {
        // Unsubscribing here means only the first spawned player is tracked.
        Spawner.PlayerSpawnedEvent -= OnPlayerSpawned;

        player = t;

        EquipmentManager.EquipmentChangedEvent += OnEquipmentChanged;

        TakeSnapshot();
    }

    void OnDestroy()
    {
        EquipmentManager.EquipmentChangedEvent -= OnEquipmentChanged;
        Spawner.PlayerSpawnedEvent -= OnPlayerSpawned;
    }
}
