using UnityEngine;

public enum Direction
{
    Backward = -1,
    Forward = 1
}

/// <summary>
/// A cursor on a path of waypoints. The cursor is the waypoint returned last, so walking a path
/// forward and then backward turns back at the waypoint next to the end.
/// </summary>
public class PathNavigator
{
    private Transform[] waypoints = new Transform[0];
    private int current = -1;

    public void SetPath(Transform[] path)
    {
        waypoints = path ?? new Transform[0];
        current = -1;
    }

    public void ResetPath()
    {
        current = -1;
    }

    public Transform GetNextWaypoint(Direction direction)
    {
        if (waypoints.Length == 0)
            return null;

        if (current < 0 && direction == Direction.Backward)
            current = waypoints.Length;
        current = Mathf.Clamp(current + (int)direction, 0, waypoints.Length - 1);
        return waypoints[current];
    }

    public bool AtLastWaypoint(Direction direction)
    {
        if (waypoints.Length == 0)
            return true;
        return direction == Direction.Forward ? current == waypoints.Length - 1 : current == 0;
    }

    /// <summary>
    /// The waypoint after the one closest to the position, in the given direction (-1, 0 or 1).
    /// </summary>
    public Transform GetNextWaypoint(int direction, Vector3 position)
    {
        if (waypoints.Length == 0)
            return null;

        int closest = 0;
        for (int i = 1; i < waypoints.Length; i++)
        {
            if ((waypoints[i].position - position).sqrMagnitude < (waypoints[closest].position - position).sqrMagnitude)
                closest = i;
        }
        current = Mathf.Clamp(closest + direction, 0, waypoints.Length - 1);
        return waypoints[current];
    }
}
