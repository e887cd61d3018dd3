using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every transform under a root (the root included), by name. The first of several with one name
/// is kept.
/// </summary>
public class TransformCatalog : Dictionary<string, Transform>
{
    public TransformCatalog(Transform root)
    {
        Catalog(root);
    }

    private void Catalog(Transform t)
    {
        if (!ContainsKey(t.name))
            Add(t.name, t);

        foreach (Transform child in t)
            Catalog(child);
    }
}
