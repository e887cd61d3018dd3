using UnityEngine;

/// <summary>
/// Handle eyes for Unity default headless models.
/// </summary>
public class CharacterEyesFix : MonoBehaviour
{
    public Transform leftEye;
    public Transform rightEye;
    public SkinnedMeshRenderer headRenderer;

    private Vector3 lEyePos;
    private Quaternion lEyeRot;
    private Vector3 rEyePos;
    private Quaternion rEyeRot;

    /// <summary>
    /// Caches the eyes' starting local pose so OnDisable can put them back; leftEye and rightEye
    /// must be assigned before Awake runs.
    /// </summary>
    private void Awake()
    {
        lEyePos = leftEye.localPosition;
        lEyeRot = leftEye.localRotation;

        rEyePos = rightEye.localPosition;
        rEyeRot = rightEye.localRotation;
    }

    private void OnDisable()
    {
        // Return to initial pose to fix weird kung-fu eyes after exiting playmode
        leftEye.localPosition = lEyePos;
        leftEye.localRotation = lEyeRot;
        rightEye.localPosition = rEyePos;
        rightEye.localRotation = rEyeRot;

        // The head renderer is optional; without it only the eye transforms are restored.
        if (headRenderer == null)
            return;

        // Zeroing every blend shape weight on the shared mesh's count clears any expression left
        // on the head when the component is disabled.
        for (int i = 0; i < headRenderer.sharedMesh.blendShapeCount; i++)
        {
            headRenderer.SetBlendShapeWeight(i, 0);
        }
    }
}
