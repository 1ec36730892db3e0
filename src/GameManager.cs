using UnityEngine;
using UnityEngine.Networking;

public class GameManager : MonoBehaviour
{
    public TeamInfos RedTeam = new TeamInfos();
    public TeamInfos BlueTeam = new TeamInfos();

    // Seconds of game time between key spawns.
    public int KeyRespawnTime = 30;
    // Two players a team, one on each spawn point.
    public int PlayersToStart = 4;
    public bool GameStart = false;
    // Players are held on their spawn points until this goes below 0.
    public float GameStartWarnTime = 3f;

    private float gameTime = 0f;

    void Update()
    {
        if (!NetworkServer.active)
        {
            return;
        }
        if (GameStart)
        {
            gameTime += Time.deltaTime;
            GameStartWarnTime -= Time.deltaTime;
        }
        else if (GameObject.FindGameObjectsWithTag("Player").Length >= PlayersToStart)
        {
            GameStart = true;
            gameTime = 0f;
            GameObject.FindWithTag("Player").GetComponent<PlayerController2>().RpcEnableKeySpawner();
        }
    }

    /// <summary>
    /// Seconds since the game started.
    /// </summary>
    public float GetTime()
    {
        return gameTime;
    }
}
