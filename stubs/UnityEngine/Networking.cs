// Stand-in for Unity's UNET high-level API, in one process as a host is: the server and its local
// client share the objects, so [Command] and [ClientRpc] methods are plain calls. No transport.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    public class CommandAttribute : Attribute
    {
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public struct NetworkInstanceId
    {
        public uint Value;
        public override string ToString() => Value.ToString();
    }

    public class NetworkConnection
    {
        internal bool local;
    }

    public class NetworkIdentity : MonoBehaviour
    {
        internal static uint next;

        public NetworkInstanceId netId { get; private set; }
        public bool isLocalPlayer { get; internal set; }

        /// <summary>
        /// A unique netId, from 1, for each object made or copied.
        /// </summary>
        internal override void Init()
        {
            base.Init();
            // Unity gives an object its netId only when the server spawns it; this stub gives one
            // at once to every object made or copied.
            netId = new NetworkInstanceId { Value = ++next };
            isLocalPlayer = false;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        private Dictionary<FieldInfo, object> synced;

        public bool isServer => NetworkServer.active;
        public bool isClient => NetworkServer.localClientActive;
        public bool isLocalPlayer
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                return identity && identity.isLocalPlayer;
            }
        }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStartAuthority()
        {
        }

        public virtual void OnStopAuthority()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }

        internal override void Init()
        {
            base.Init();
            synced = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.GetCustomAttribute<SyncVarAttribute>()?.hook != null).ToDictionary(f => f, f => f.GetValue(this));
        }

        /// <summary>
        /// Calls a SyncVar's hook with the new value once the loop sees the value change, as a host's
        /// client is told.
        /// </summary>
        internal void SyncHooks()
        {
            foreach (FieldInfo f in synced.Keys.ToArray())
            {
                object value = f.GetValue(this);
                // UNET's generated setter calls the hook on a host before it assigns the field;
                // this stub notices the change only on a later check, after the field already
                // holds the value.
                if (!Equals(value, synced[f]))
                {
                    synced[f] = value;
                    Engine.Send(this, f.GetCustomAttribute<SyncVarAttribute>().hook, value);
                }
            }
        }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        public static bool localClientActive { get; internal set; }

        public static void Spawn(GameObject obj) => Start(obj, false);

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            player.GetComponent<NetworkIdentity>().isLocalPlayer = conn.local;
            Start(player, conn.local);
            // Always returns true; Unity's returns false when the player cannot be added, such as
            // when it has no NetworkIdentity.
            return true;
        }

        private static void Start(GameObject obj, bool local)
        {
            NetworkBehaviour[] behaviours = obj.components.OfType<NetworkBehaviour>().ToArray();
            foreach (NetworkBehaviour b in behaviours.Where(b => localClientActive))
            {
                b.OnStartClient();
            }
            foreach (NetworkBehaviour b in behaviours.Where(b => local))
            {
                b.OnStartAuthority();
            }
            foreach (NetworkBehaviour b in behaviours.Where(b => local))
            {
                b.OnStartLocalPlayer();
            }
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        public void StartServer() => NetworkServer.active = true;

        /// <summary>
        /// Joins this process's server as its local client, whose player is the local player.
        /// </summary>
        public void StartClient()
        {
            NetworkServer.localClientActive = true;
            OnServerAddPlayer(new NetworkConnection { local = true }, 0);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab, Vector3.zero, Quaternion.identity), playerControllerId);
        }
    }
}
