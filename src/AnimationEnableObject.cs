/*
 * Keeps a name-keyed table of scene objects to toggle and prefabs to spawn, so callers can act on
 * them by string. Start fills one dictionary from both inspector arrays, keyed by the hash of each
 * entry's name. Every public method hashes the passed name and silently returns when no entry
 * matches. Enable and Disable flip the active flag of the stored object, while Create and Destroy
 * go through a created-object entry that holds at most one live instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationEnableObject : MonoBehaviour
{
    // SERIALIZABLE VARIABLES TO FILL PUBLICLY
    public AnimationObject[] activeObjects;
    public AnimationCreatedObject[] createdObjects;
    
    // Private variables
    private Dictionary<int, AnimationObject> objectsCollection;

    //custom classes for object types
    [Serializable]
    public class AnimationObject
    {
        public string name;
        public GameObject gameObject;
        
        /// <summary>
        /// Lookups use this hash, so an entry renamed in AddToLookupTable must later be requested
        /// by its new name.
        /// </summary>
        public int HashCode => name.GetHashCode();
    }

    [Serializable]
    public class AnimationCreatedObject : AnimationObject
    {
        public Transform parent;
        private GameObject instantiatedObject = null;

        public GameObject Create()
        {
            // Negates overwriting and destroying previous instances when called again after last instantiation is still alive.
            if (instantiatedObject != null) return instantiatedObject;
            
            // The prefab is instantiated without a parent first, and SetParent with
            // worldPositionStays false then keeps its local position and rotation relative to the
            // parent.
            instantiatedObject = UnityEngine.Object.Instantiate(gameObject);
            
            if (parent != null)
            {
                instantiatedObject.transform.SetParent(parent, worldPositionStays: false);
            }
            
            return instantiatedObject;
        }

        public void Destroy()
        {
            if (instantiatedObject == null) return;
            
            UnityEngine.Object.Destroy(instantiatedObject);
            // Clearing the field lets the next Create spawn a new instance instead of returning
            // the destroyed one.
            instantiatedObject = null;
        }
    }

    //for creating prefab lookups when the game is run
    private void Start()
    {
        objectsCollection = new Dictionary<int, AnimationObject>(activeObjects.Length + createdObjects.Length);

        AddToLookupTable(activeObjects);
        AddToLookupTable(createdObjects);
    }

    public void EnableAnimationObject(string name)
    {
        var hash = name.GetHashCode();
        
        if (!objectsCollection.ContainsKey(hash)) return;
        
        objectsCollection[hash].gameObject.SetActive(true);
    }

    public void DisableAnimationObject(string name)
    {
        var hash = name.GetHashCode();
        
        if (!objectsCollection.ContainsKey(hash)) return;
        
        objectsCollection[hash].gameObject.SetActive(false);
    }

    public void CreateAnimationObject(string name)
    {
        var hash = name.GetHashCode();

        if (!objectsCollection.ContainsKey(hash)) return;
        
        // The cast throws if the name belongs to an entry from activeObjects rather than
        // createdObjects.
        var createdObject = (AnimationCreatedObject)objectsCollection[hash];
        createdObject.Create().SetActive(true);
    }

    public void DestroyAnimationObject(string name)
    {
        var hash = name.GetHashCode();

        if (!objectsCollection.ContainsKey(hash)) return;
        
        var createdObject = (AnimationCreatedObject)objectsCollection[hash];
        createdObject.Destroy();
    }

    // Builds the lookup tables.
    private void AddToLookupTable(AnimationObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            var animationObject = objects[i];
            var code = animationObject.HashCode;
            var name = animationObject.name;

            var append = 1;
            // Colliding keys get a numeric suffix on the saved original name, so three entries
            // named Fx are stored as Fx, Fx1 and Fx2; suffixes never pile up as Fx12.
            while (objectsCollection.ContainsKey(code))
            {
                animationObject.name = name + append.ToString();
                code = animationObject.HashCode;
                append += 1;
            }
            
            objectsCollection.Add(code, animationObject);
        }
    }
}
