using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dimming overlay whose material leaves a hole over a target. The hole's centre is the target's
/// place on screen as seen by renderCamera (a screen-space overlay target when none is set), in
/// the material's _X and _Y as fractions of the screen; its shape in _Circular.
/// </summary>
[RequireComponent(typeof(Image))]
public class UICutoutImage : MonoBehaviour
{
    public enum CutoutShape
    {
        Circular,
        Rectangular
    }

    public Transform target;
    public Camera renderCamera;
    public CutoutShape cutoutShape;

    public void Show()
    {
        var image = GetComponent<Image>();
        Vector3 screenPosition = renderCamera != null ? renderCamera.WorldToScreenPoint(target.position) : target.position;

        image.material.SetFloat("_X", screenPosition.x / Screen.width);
        image.material.SetFloat("_Y", screenPosition.y / Screen.height);
        image.material.SetFloat("_Circular", cutoutShape == CutoutShape.Circular ? 1f : 0f);
        image.enabled = true;
    }
}
