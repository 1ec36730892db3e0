/*
 * On the server only, this polls about every half second. When the game clock, truncated to whole
 * seconds, is a multiple of the respawn interval and no key is out, it instantiates the key prefab
 * under this object and network-spawns it. activeKeyOnMap then blocks further spawns, and this
 * class never resets it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class KeySpawner : NetworkBehaviour {

    [SerializeField]
    private GameObject keyPrefab;

    private GameManager gmRef;
    private float time_between_checks = 0.5f;
    private float time_since_last_check = 0f;
    public bool activeKeyOnMap = false;

    void Update()
    {
        if (isServer)
        {
            if (gmRef == null)
            {
                gmRef = GameObject.FindWithTag("NetworkManager").GetComponent<GameManager>();
            }

            if (time_since_last_check > time_between_checks)
            {
                // For example, with an interval of 30 and a clock of 60.4, the check is 60 % 30 ==
                // 0, so a key spawns.
                if ((int)gmRef.GetTime() % gmRef.KeyRespawnTime == 0 && !activeKeyOnMap)
                {
                    SpawnKey();
                }
                time_since_last_check = 0f;
            }
            time_since_last_check += Time.deltaTime;
        }
    }

    void OnEnable()
    {
        if (isServer)
        {
            gmRef = GameObject.FindWithTag("NetworkManager").GetComponent<GameManager>();
        }
    }


    public void SpawnKey()
    {
        GameObject keyObject = Instantiate(keyPrefab, this.transform);
       
        NetworkServer.Spawn(keyObject);

        activeKeyOnMap = true;
    }

    [ClientRpc]
    void RpcSpawnKey()
    {
        Instantiate(keyPrefab, this.transform);
    }
}
