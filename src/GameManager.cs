/*
 * Keeps process-wide static state: the latest Photon room list, replaced whole on each update, and
 * flags for death and a mission return.
 */
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;

public class GameManager : MonoBehaviourPunCallbacks
{
    public static List<RoomInfo> roomList = new List<RoomInfo>();
    public static bool isDead = false;
    public static bool isReturningFromMission = false;

    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        GameManager.roomList = roomList;
    }
}
