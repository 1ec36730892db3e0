using UnityEngine;

/// <summary>
/// The server fills these when the player joins; RpcGetMyId copies them to the clients.
/// </summary>
public class PlayerInfos : MonoBehaviour
{
    public int id;
    public uint NetworkId;
    public Team Team;

    public Team GetTeam()
    {
        return Team;
    }
}
