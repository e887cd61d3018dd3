// Stand-in for GoKit's GoSpline: a named path read from Resources/<name>.txt (one "x y z" node a line), Catmull-Rom through its nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Every path here is a Catmull-Rom curve, whatever its node count. GoKit uses a straight line for
/// two nodes and a quadratic or cubic Bézier curve for three or four. In a Bézier curve the middle
/// nodes are control points that the curve does not pass through.
/// </summary>
public class GoSpline
{
    const int SamplesPerSegment = 16;

    public List<Vector3> nodes;
    float[] sampleLengths;

    public GoSpline(string pathAssetName)
    {
        TextAsset asset = Resources.Load<TextAsset>(pathAssetName);
        if (asset == null)
            throw new ArgumentException("GoSpline: no path data Resources/" + pathAssetName + ".txt");
        nodes = new List<Vector3>();
        foreach (string line in asset.text.Split('\n'))
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
                continue;
            string[] parts = text.Split(new[] { ' ', '\t', ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            nodes.Add(new Vector3(parse(parts[0]), parse(parts[1]), parse(parts[2])));
        }
        if (nodes.Count == 0)
            throw new ArgumentException("GoSpline: path " + pathAssetName + " holds no nodes");
        buildPath();
    }

    static float parse(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    void buildPath()
    {
        int segments = Math.Max(nodes.Count - 1, 1);
        sampleLengths = new float[segments * SamplesPerSegment + 1];
        Vector3 previous = nodes[0];
        for (int i = 1; i < sampleLengths.Length; i++)
        {
            Vector3 point = pointAt((float)i / SamplesPerSegment);
            sampleLengths[i] = sampleLengths[i - 1] + Vector3.Distance(previous, point);
            previous = point;
        }
    }

    /// <summary>The point at fraction t (0..1) of the path's length.</summary>
    public Vector3 getPointOnPath(float t)
    {
        float total = sampleLengths[sampleLengths.Length - 1];
        if (total <= 0f)
            return pointAt(Mathf.Clamp01(t) * (nodes.Count - 1));
        float distance = Mathf.Clamp01(t) * total;
        int i = Array.BinarySearch(sampleLengths, distance);
        if (i < 0)
            i = ~i;
        if (i == 0)
            return nodes[0];
        float span = sampleLengths[i] - sampleLengths[i - 1];
        float fraction = span > 0f ? (distance - sampleLengths[i - 1]) / span : 0f;
        return pointAt((i - 1 + fraction) / SamplesPerSegment);
    }

    /// <summary>Catmull-Rom at segment parameter s (segment index plus fraction), end nodes repeated as control points.</summary>
    Vector3 pointAt(float s)
    {
        int last = nodes.Count - 1;
        if (last == 0)
            return nodes[0];
        int i = Mathf.Clamp((int)s, 0, last - 1);
        float u = Mathf.Clamp01(s - i);
        Vector3 p0 = nodes[Math.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Math.Min(i + 2, last)];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }
}
