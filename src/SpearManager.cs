/*
 * Reports a spear's team by asking the linked player info object.
 */
using UnityEngine;

public class SpearManager : MonoBehaviour
{
    [SerializeField] public PlayerInfos playerInfoInstance;

    public Team GetTeam()
    {
        return playerInfoInstance.GetTeam();
    }
}
