using UnityEngine;
public class StartServerAuto : MonoBehaviour
{
    public ServerHUD Server;
    public CustomServerNetworkManager ServeurNm;

    private bool launched = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnServerInitialized()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Unity objects test false while null or destroyed. The flag makes the server start only
        // once.
        if (ServeurNm && !launched)
        {
            Server.StartServerCustom();
            launched = true;
        }

    }
}
