/*
 * Gives each subclass a single component, found or created on first use and reached through
 * Instance, and stops that lookup from making new objects once the application starts quitting.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T>:MonoBehaviour where T:Component
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed component like null, so a destroyed
            // instance is looked up again.
            if(!instance && !applicationQuitting)
            {
                instance = FindObjectOfType<T>();
                if(!instance)
                {
                    var containerGameObject = GameObject.Find("Scripts");
                    if(containerGameObject == null)
                    {
                        containerGameObject = new GameObject("Scripts");
                    }
                    instance = containerGameObject.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Static fields are separate for each T, so every singleton type keeps its own flag.
    /// </summary>
    private static bool applicationQuitting=false;
    protected virtual void OnApplicationQuit()
    {
        applicationQuitting=true;
        Destroy (this);
        instance=null;
    }
}
