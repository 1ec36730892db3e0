using UnityEngine;
using UnityEngine.Networking;

public class CustomServerNetworkManager : NetworkManager
{
    private int playersJoined = 0;

    /// <summary>
    /// PlayerInfos is filled before the player is added, since OnStartAuthority and RpcGetMyId look
    /// players up by NetworkId. Teams alternate as players join, and the two players of a team get
    /// ids 0 and 1, so they stand on "Spawner" and "Spawner2".
    /// </summary>
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
        PlayerInfos playerInfos = player.GetComponent<PlayerInfos>();
        playerInfos.NetworkId = player.GetComponent<NetworkIdentity>().netId.Value;
        playerInfos.Team = playersJoined % 2 == 0 ? Team.red : Team.blue;
        playerInfos.id = playersJoined / 2;
        playersJoined++;
        NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
    }
}
