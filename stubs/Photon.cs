// Stand-in for Photon PUN: client and server in one process.
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public enum RpcTarget { All }

public class PunRPCAttribute : System.Attribute { }

public class MonoBehaviourPunCallbacks : MonoBehaviour
{
    public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
}

public class PhotonView : MonoBehaviour
{
    public int ViewID;
    public bool IsMine;
    public Player Owner;
    public object[] InstantiationData;

    public void RPC(string methodName, RpcTarget target, params object[] parameters)
    {
        foreach (MonoBehaviour b in gameObject.components.ToList())
            if (b.GetType().GetMethod(methodName, Engine.Members) is { } rpc && rpc.IsDefined(typeof(PunRPCAttribute), false))
                rpc.Invoke(b, parameters);
    }

    public static PhotonView Find(int viewID) => FindObjectsByType<PhotonView>(FindObjectsSortMode.None).FirstOrDefault(v => v.ViewID == viewID);
}

public static class PhotonNetwork
{
    private static int lastViewID;
    public static Player LocalPlayer = new();
    public static RoomInfo CurrentRoom;
    public static bool InRoom => CurrentRoom != null;

    /// <summary>
    /// Joins at once even if no such room exists; in PUN joining is asynchronous.
    /// </summary>
    public static void JoinRoom(string roomName) => CurrentRoom = new RoomInfo { Name = roomName };

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
    {
        // Copies a scene object with that name, where PUN loads a prefab resource.
        var copy = UnityEngine.Object.Instantiate(GameObject.all.First(o => o.name == prefabName), position, rotation);
        var view = copy.GetComponent<PhotonView>();
        (view.ViewID, view.IsMine, view.Owner, view.InstantiationData) = (++lastViewID, true, LocalPlayer, data);
        return copy;
    }

    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
}
