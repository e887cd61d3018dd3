/*
 * Gives matching renderers a shared copy of a source material tinted with two colours, and applies
 * the stored tint on Start.
 */
using UnityEngine;
public class CharacterColorer : MonoBehaviour {
    private Material mtrl;
    public Material source;
    public Renderer[] rendererToColor;
    public TintColor color = TintColor.DefaultMaleTint;

    void Start() {
        SetColor(color.mainColor, color.secondaryColor);
    }

    public void SetColor(Color main, Color secondary) {
        if (source == null) return;
        color.mainColor = main;
        color.secondaryColor = secondary;
        // One copy is made on the first call and only recoloured on later calls.
        if (mtrl == null) { 
            mtrl = new Material(source);
        }

        mtrl.SetColor("_MainColor", color.mainColor);
        mtrl.SetColor("_SecondaryColor", color.secondaryColor);
 
        for (int i = 0; i < rendererToColor.Length; i++) {
            // Name parts before any parenthesis are compared, so a renderer showing an instance of
            // the source still matches.
            if (source.name.Split('(')[0] != rendererToColor[i].sharedMaterial.name.Split('(')[0]) continue;
            rendererToColor[i].sharedMaterial = mtrl;
        }
    }
}
