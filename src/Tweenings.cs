using System.Collections;
using UnityEngine;

/// <summary>
/// Slides objects in from beyond an edge of the screen. The edge directions are the camera's up and
/// right, or the world's when no camera is given.
/// </summary>
public static class Tweenings
{
    public enum POSITION
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Puts go distance beyond the given edge and tweens it back to where it is now.
    /// </summary>
    public static void MoveFromOutScreen(Camera cam, float distance, GameObject go, POSITION from, bool islocal, float time, iTween.EaseType easeType)
    {
        Vector3 target = islocal ? go.transform.localPosition : go.transform.position;
        Vector3 start = CalculateDirectedPosition(cam, distance, go, from, islocal);

        if (islocal)
            go.transform.localPosition = start;
        else
            go.transform.position = start;

        Hashtable param = new Hashtable();
        param.Add("time", time);
        param.Add("position", target);
        param.Add("easeType", easeType);
        param.Add("islocal", islocal);
        iTween.MoveTo(go, param);
    }

    /// <summary>
    /// Where go is, moved distance towards the given edge.
    /// </summary>
    public static Vector3 CalculateDirectedPosition(Camera cam, float distance, GameObject go, POSITION towards, bool islocal)
    {
        Vector3 up = cam != null ? cam.transform.up : Vector3.up;
        Vector3 right = cam != null ? cam.transform.right : Vector3.right;
        Vector3 position = islocal ? go.transform.localPosition : go.transform.position;

        switch (towards)
        {
            case POSITION.Top:
                return position + up * distance;
            case POSITION.Bottom:
                return position - up * distance;
            case POSITION.Left:
                return position - right * distance;
            default:
                return position + right * distance;
        }
    }
}
