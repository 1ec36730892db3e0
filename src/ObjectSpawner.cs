/*
 * An empty network behaviour whose attribute makes Unity add a NetworkIdentity beside it.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkIdentity))]
public class ObjectSpawner : NetworkBehaviour
{
}
