/*
 * Networked behaviour that declares no members of its own.
 */
using UnityEngine.Networking;
using UnityEngine;

public class RpcManager : NetworkBehaviour {
}
