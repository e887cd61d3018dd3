/*
 * Reads the horizontal and vertical axes each frame and turns them into a camera-relative movement
 * vector. That vector is passed to CharacterAgentSM.Move on each physics step. Clicks on an object
 * with an InteractibleObject that is not busy start its interaction with this character.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Handles the character locomotion and destination set based on tapping input.
/// </summary>
[RequireComponent(typeof(CharacterAgentSM))]
public class CharacterNavigatorEx : MonoBehaviour
{
    Vector3 velocity;
    CharacterAgentSM cAgent;
    InputManager inputManager;
    Camera cam;

    void Start()
    {
        inputManager = InputManager.Instance;
        cAgent = GetComponent<CharacterAgentSM>();
        cam = Camera.main;
    }

    void Update()
    {
        var horiz = inputManager.GetAxis("horizontal");
        var vert = inputManager.GetAxis("vertical");

        Vector3 camFwd = cam.transform.forward;
        // Forward is flattened and renormalized so camera pitch does not shrink forward speed, for
        // example (0, -0.5, 0.866) becomes (0, 0, 1).
        camFwd.y = 0.0f;
        camFwd.Normalize();
        velocity = (vert * camFwd) + (horiz * cam.transform.right);

        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Holding left shift halves the vector, so full forward input of length 1 becomes 0.5.
            velocity = velocity * 0.5f;
        }
    }

    void FixedUpdate()
    {
        // Uses the vector stored by the latest Update, so input read per frame is applied at the
        // physics rate.
        cAgent.Move(velocity, false);
    }

    public void OnPointerDownObserved(PointerEventData eventData)
    {

    }

    public void OnPointerUpObserved(PointerEventData eventData)
    {

    }

    public void OnPointerClickObserved(PointerEventData eventData)
    {
        var go = eventData.pointerPress;

        var interactible = go.GetComponent<InteractibleObject>();
        if(interactible == null)
        {
            return;
        }

        if(interactible.IsBusy)
        {
            return;
        }

        interactible.OnInteract(this.gameObject);
    }

    void OnDestroy()
    {

    }
}
