// Stand-in for Photon Realtime, under Photon PUN.
using System.Collections;

namespace Photon.Realtime;

public class Player
{
    public string NickName = "", UserId;
}

public class RoomInfo
{
    public string Name;
    public int PlayerCount;
    public bool RemovedFromList;
    public Hashtable CustomProperties = new();
}
