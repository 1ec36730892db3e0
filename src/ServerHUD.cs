using UnityEngine;

public class ServerHUD : MonoBehaviour
{
    public CustomServerNetworkManager manager;

    public void StartServerCustom()
    {
        manager.StartServer();
    }
}
