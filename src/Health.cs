/*
 * Syncs a player's maximum and current health over the network and draws a life bar from them. At
 * start the local player sends its hero's max life, and the server accepts only values matching
 * some hero class. Damage is applied on the server only. Each change to current health runs a hook
 * that redraws the bar.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Health : NetworkBehaviour
{
    [SyncVar]
    public float maxHealth;

    [SyncVar(hook = "OnChangeHealth")]
    public float currentHealth;

    public Image lifeBar;

    [Command]
    void CmdSyncLife(float life)
    {
        // The command is ignored unless the sent value equals the max life of one of the hero
        // classes.
        if (!IsHeroMaxLife(life))
        {
            return;
        }
        maxHealth = life;
        currentHealth = life;
        RpcSyncLife(life);
    }
    [ClientRpc]
    void RpcSyncLife(float life)
    {
        maxHealth = life;
        currentHealth = life;
    }

    private static bool IsHeroMaxLife(float life)
    {
        // Codes 0 to 4 are exactly the cases the hero switch maps to distinct heroes.
        for (int type = 0; type <= 4; type++)
        {
            if (new CharachterClass(type).HeroType.MaxLife == life)
            {
                return true;
            }
        }
        return false;
    }
    // Use this for initialization
    void Start()
    {
        if (isLocalPlayer)
        {
            //If I'm a client => send the message to server
            PlayerController2 pc2 = GetComponent<PlayerController2>();
            maxHealth = pc2.character.HeroType.MaxLife;
            CmdSyncLife(pc2.character.HeroType.MaxLife);
            Debug.Log(currentHealth);
        }
    }
    //Methode qui gere les degats
    public void TakeDamage(int amount)
    {
        // Clients return at once, so health changes only on the server and then reaches clients
        // through the SyncVar.
        if (!isServer)
        {
            return;
        }
        currentHealth = currentHealth - amount;
        // Death refills health to the maximum at once. If the victim held a key, a new key is
        // spawned and the key flag is cleared.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            Debug.Log("Dead!");
            currentHealth = maxHealth;
            PlayerController2 pc2 = GetComponent<PlayerController2>();
            Debug.Log("lol1");
            if (pc2.PlayerGotKey == true)
            {
                GameObject.FindGameObjectWithTag("KeySpawner").GetComponent<KeySpawner>().SpawnKey(); //Spawn a key when the player die
            }
            Debug.Log("lol2");
            pc2.PlayerGotKey = false;

            // Clients are told to respawn, and only the owning client moves the object.
            RpcRespawn();
        }
    }
    public override void OnStartClient()
    {
        // A joining client draws the bar from the already synced value, since the hook does not
        // run for the initial state.
        OnChangeHealth(currentHealth);
    }
    void OnChangeHealth(float currentHealth)
    {
        // The bar uses the health ratio, so 40 of 80 gives half fill and a color halfway between
        // red and green.
        lifeBar.color = Color.Lerp(Color.red, Color.green, currentHealth / maxHealth);
        lifeBar.fillAmount = currentHealth / maxHealth;
        // Only the owner may send a command for this object.
        if (isLocalPlayer)
        {
            // The owner sends its value through the server, which redraws the bar and rebroadcasts
            // it to every client.
            CmdChangeBar(currentHealth);
        }
    }

    [Command]
    void CmdChangeBar(float currentHealth)
    {
        lifeBar.color = Color.Lerp(Color.red, Color.green, currentHealth / maxHealth);
        lifeBar.fillAmount = currentHealth / maxHealth;

        RpcChangeBar(currentHealth);
    }
    [ClientRpc]
    void RpcChangeBar(float currentHealth)
    {
        lifeBar.color = Color.Lerp(Color.red, Color.green, currentHealth / maxHealth);
        lifeBar.fillAmount = currentHealth / maxHealth;
    }

    //Method called when a player dies
    [ClientRpc]
    void RpcRespawn()
    {
        if (isLocalPlayer)
        {
            //And if is a lcoal player
            PlayerController2 pc2 = GetComponent<PlayerController2>();
            pc2.PlayerGotKey = false;

            transform.position = pc2.respawnPosition;
        }
    }
}
