using System.Collections;
using UnityEngine;

/// <summary>
/// Slides objects in from beyond an edge of the screen.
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
    /// Puts go just beyond the given edge of the screen and tweens it back to where it is now.
    /// </summary>
    public static void MoveFromOutScreen(Camera cam, float size, GameObject go, POSITION from, bool islocal, float time, iTween.EaseType easeType)
    {
        Vector3 target = islocal ? go.transform.localPosition : go.transform.position;
        Vector3 start = CalculateDirectedPosition(cam, size, go, from, islocal);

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
    /// Where go would be just beyond the given edge of the screen, its other coordinate kept. size is
    /// its extent across that edge, in pixels; its pivot is taken at its centre. A UI object is placed
    /// in screen pixels, any other object through cam.
    /// </summary>
    public static Vector3 CalculateDirectedPosition(Camera cam, float size, GameObject go, POSITION outside, bool islocal)
    {
        bool world = cam != null && !(go.transform is RectTransform);
        Vector3 p = world ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;

        switch (outside)
        {
            case POSITION.Top:
                p.y = Screen.height + size * 0.5f;
                break;
            case POSITION.Bottom:
                p.y = -size * 0.5f;
                break;
            case POSITION.Left:
                p.x = -size * 0.5f;
                break;
            default:
                p.x = Screen.width + size * 0.5f;
                break;
        }

        if (world)
            p = cam.ScreenToWorldPoint(p);
        return islocal && go.transform.parent != null ? go.transform.parent.InverseTransformPoint(p) : p;
    }
}
