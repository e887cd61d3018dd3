// Stand-in for Photon Unity Networking (classic): views that are mine send their observed state to the remote views of the same viewID in this process.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public static class PhotonNetwork
{
    /// <summary>How many times a second a view that is mine sends its state.</summary>
    public static int sendRateOnSerialize = 10;

    /// <summary>The shared network clock in seconds.</summary>
    public static double time
    {
        get { return Time.realtimeSinceStartup; }
    }
}

public class PhotonStream
{
    readonly Queue<object> data;
    readonly bool write;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new Queue<object>() : new Queue<object>(incomingData);
    }

    public bool isWriting { get { return write; } }

    public int Count { get { return data.Count; } }

    public void SendNext(object obj)
    {
        data.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        return data.Dequeue();
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }
}

public struct PhotonMessageInfo
{
    public readonly double timestamp;

    public PhotonMessageInfo(double timestamp)
    {
        this.timestamp = timestamp;
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    static readonly List<PhotonView> views = new List<PhotonView>();

    public int viewID;
    /// <summary>True on the owner's copy, false on a remote copy that receives its state.</summary>
    public bool isMine = true;
    /// <summary>Components whose OnPhotonSerializeView is called; when empty, every component of the object that has one.</summary>
    public List<Component> ObservedComponents;
    double nextSendTime;

    void Awake()
    {
        views.Add(this);
    }

    void OnDestroy()
    {
        views.Remove(this);
    }

    void LateUpdate()
    {
        double now = PhotonNetwork.time;
        if (!isMine || now < nextSendTime)
            return;
        nextSendTime = now + 1.0 / PhotonNetwork.sendRateOnSerialize;
        var info = new PhotonMessageInfo(now);
        var stream = new PhotonStream(true, null);
        Serialize(stream, info);
        object[] data = stream.ToArray();
        views.RemoveAll(view => view == null);
        foreach (PhotonView view in views.ToArray())
        {
            if (view != this && !view.isMine && view.viewID == viewID)
                view.Serialize(new PhotonStream(false, data), info);
        }
    }

    void Serialize(PhotonStream stream, PhotonMessageInfo info)
    {
        var observed = new List<Component>();
        if (ObservedComponents != null)
            observed.AddRange(ObservedComponents.FindAll(c => c != null));
        if (observed.Count == 0)
            observed.AddRange(GetComponents<Component>());
        foreach (Component component in observed)
        {
            MethodInfo method = FindSerializeMethod(component.GetType());
            if (method != null)
                method.Invoke(component, new object[] { stream, info });
        }
    }

    static MethodInfo FindSerializeMethod(System.Type type)
    {
        for (; type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
            if (method != null)
                return method;
        }
        return null;
    }
}
