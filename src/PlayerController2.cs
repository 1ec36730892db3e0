/*
 * Drives a networked 2D player. The owning client reads keyboard and mouse input and moves, jumps,
 * aims and flips its own copy at once. It mirrors each change to the server through Command
 * methods, and the server relays visual state to every client through ClientRpc methods. Start
 * prepares the character stats and rigidbody on both the server copy and the owning client,
 * because server commands use them too. Player ids and teams spread from the server to all clients
 * through RpcGetMyId. Key pickups are handled only on the server, and spear hits only by the local
 * player.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Assertions;

public partial class PlayerController2 : NetworkBehaviour
{
    [SerializeField] private CharacterType selectedCharacterType;
    [SerializeField] public CharachterClass character;

    [SerializeField] private BoxCollider2D b2d;
    private Rigidbody2D rb;
    public GameObject arrowPrefab;
    public Transform arrowSpawn;
    public int PlayerId;
    public bool PlayerGotKey;
    public Vector3 respawnPosition;

    [SerializeField] private Animator spearAnimator;

    [SerializeField] private Animator playerAnimator;
    [SerializeField] private BoxCollider2D spearCollider2D;

    [SerializeField] private Health healthInstance;
    [SerializeField] private PlayerInfos playerInfoInstance;

    public bool grounded = true;
    public bool facingRight = true;
    /// <summary>
    /// Reused buffer for the ground raycast. Only the hit count is read, so one slot is enough.
    /// </summary>
    RaycastHit2D[] results = new RaycastHit2D[1];

    private GameManager GameManager;

    private uint mTeamId;


    /// <summary>
    /// Length of the downward ground ray, in world units.
    /// </summary>
    float raycastDist = 0.7f;
    /// <summary>
    /// Gravity scale used while falling. ChangeGravityIfFalling swaps between this and
    /// mStartGravity.
    /// </summary>
    [SerializeField] private float mFallingGravity = 2f;

    /// <summary>
    /// Dead zone for both the horizontal input axis and the downward velocity that counts as
    /// falling.
    /// </summary>
    private float EPSILONE = 0.05f;

    /// <summary>
    /// Base jump force, multiplied by the hero's Jump stat in Jump and CmdJump.
    /// </summary>
    private float mJumpPower = 450;

    private float maxHP;

    /// <summary>
    /// UNet SyncVar, so the server's value is pushed to clients.
    /// </summary>
    [SyncVarAttribute]
    float hp;

    /// <summary>
    /// Accumulated by CheckReloadTime and never reset in this class.
    /// </summary>
    private float chargeCurrentTime;

    /// <summary>
    /// Lets ChangeGravityIfFalling act and send a command only on a change between rising and
    /// falling, not every step.
    /// </summary>
    private bool mIsFalling;

    private float mStartGravity;

    public GameObject RedSpawnGameobject;
    public GameObject BlueSpawnGameobject;

    // Use this for initialization
    void Start()
    {

        RedSpawnGameobject = GameObject.FindGameObjectWithTag("RedTeamSpawn");
        BlueSpawnGameobject = GameObject.FindGameObjectWithTag("BlueTeamSpawn");

        // On a host both branches run. The server branch exists because CmdJump, CmdHorizontalMove
        // and CmdChangeGravityScale read rb, character and mStartGravity on the server copy.
        if (isServer)
        {
            character = new CharachterClass((int)selectedCharacterType);
            rb = GetComponent<Rigidbody2D>();
            mStartGravity = rb.gravityScale;
            GameManager = GameObject.FindGameObjectWithTag("NetworkManager").GetComponent<GameManager>();
        }

        if (isLocalPlayer)
        {
            RedSpawnGameobject = GameObject.FindGameObjectWithTag("RedTeamSpawn");
            BlueSpawnGameobject = GameObject.FindGameObjectWithTag("BlueTeamSpawn");
            // Asks the server to broadcast every player's id, network id and team, so this client
            // fills in PlayerInfos for everyone already spawned.
            CmdSendAllID();
            character = new CharachterClass((int)selectedCharacterType);
            rb = GetComponent<Rigidbody2D>();
            mStartGravity = rb.gravityScale;
            // maxHP and hp are set only here, on the local player.
            maxHP = character.HeroType.Life;
            hp = character.HeroType.Life;

        }
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
    }

    public override void OnStopAuthority()
    {
        base.OnStopAuthority();
    }

    public override void OnStartAuthority()
    {
        base.OnStartAuthority();

        // On a host, the server broadcasts ids as soon as it gains authority, using the same loop
        // as CmdSendAllID.
        if (isServer)
        {
            GameObject[] PlayersContainer = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject playerObject in PlayersContainer)
            {
                PlayerInfos playerInforInstance = playerObject.GetComponent<PlayerInfos>();
                RpcGetMyId(playerInforInstance.id, playerInforInstance.NetworkId, playerInforInstance.Team);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isServer)
        {


        }
        // Key-down and key-up events are polled in Update so none are missed. Movement and network
        // updates run in FixedUpdate.
        if (isLocalPlayer)
        {
            CheckIfGrounded();

            if (Input.GetKeyDown(KeyCode.Space))
            {
                Jump();
            }

            SpearAttack();

            Roll();
        }

    }

    void FixedUpdate()
    {
        if (isServer)
        {

        }
        if (isLocalPlayer)
        {
            if (BlueSpawnGameobject != null && RedSpawnGameobject != null)
            {
                CmdSetPlayerPos();
            }
            CmdSetPlayerPos();

            // SpearLookAt reads localScale.x, so it uses the flip set by the previous step's
            // UpdatePlayerLookingDirection.
            ChangeGravityIfFalling();
            HorizontalMove();
            SpearLookAt();
            UpdatePlayerLookingDirection();
        }
    }

    private void Roll()
    {
        // GetKey is true on every frame the right button is held, so the trigger is set again each
        // frame.
        if (Input.GetKey(KeyCode.Mouse1))
        {
            playerAnimator.SetTrigger("Rolling");
        }
    }

    void SetPlayerToSpawnPosition()
    {
        PlayerInfos playerInfoInstance = GetComponent<PlayerInfos>();

        // Even ids use the child "Spawner" and odd ids use "Spawner2", so ids 2 and 3 on one team
        // get different points. Any team other than blue uses the red spawn.
        if (playerInfoInstance.Team == Team.blue)
        {
            if (playerInfoInstance.id % 2 == 0)
            {
                transform.position  = BlueSpawnGameobject.transform.Find("Spawner").position;
            }
            else
            {
                transform.position  = BlueSpawnGameobject.transform.Find("Spawner2").position;
            }
        }
        else
        {
            if (playerInfoInstance.id % 2 == 0)
            {
               transform.position  = RedSpawnGameobject.transform.Find("Spawner").position;
            }
            else
            {
                transform.position  = RedSpawnGameobject.transform.Find("Spawner2").position;
            }
        }
        // Stores the chosen spawn point as respawnPosition.
        respawnPosition  = transform.position;

    }

    bool CheckIfGrounded()
    {
        // Once grounded is true it stays true without a raycast. Only Jump and CmdJump clear it,
        // so the ray is cast only while airborne.
        if (grounded)
        {
            return true;
        }

        // Casts the box collider's shape downward. With no hit, grounded stays false.
        int hitCount = b2d.Raycast(Vector2.down, results, raycastDist);

        if (hitCount > 0)
        {
            grounded = true;
            return true;
        }
        else
        {
            grounded = false;
            return false;
        }
    }

    void SpearAttack()
    {

        // Hit is true from the left button's press until its release.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            spearAnimator.SetBool("Hit", true);
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            spearAnimator.SetBool("Hit", false);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, Vector2.down);
    }

    public override void OnStartLocalPlayer()
    {
        GetComponent<SpriteRenderer>().color = Color.blue;
    }

    void UpdatePlayerLookingDirection()
    {
        Vector2 mousePosition = Input.mousePosition;
        Vector2 playerPosition = Camera.main.WorldToScreenPoint(transform.position);

        // The comparison is done in screen space. Example: mouse x 600 and player x 400 give 200,
        // which is negated to -200, so scale x becomes -1 and facingRight is false.
        float xDifference = mousePosition.x - playerPosition.x;

        xDifference *= -1;
        CmdLookRight(xDifference);

        // Mathf.Sign returns 1 for zero, so a mouse exactly over the player counts as facing
        // right.
        facingRight = xDifference >= 0;

        transform.localScale = new Vector3(Mathf.Sign(xDifference), transform.localScale.y, transform.localScale.z);
    }

    bool CheckReloadTime()
    {
        chargeCurrentTime += Time.deltaTime;
        // Returns true once the accumulated time reaches the weapon's ReloadSpeed. Since nothing
        // here resets it, it stays true afterward.
        if (chargeCurrentTime >= character.HeroType.Weapon.ReloadSpeed)
        {
            return true;
        }
        return false;
    }

    //Fonction only for Arrows not spear
    void SpearLookAt()
    {
        Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 direction = worldMousePos - arrowSpawn.transform.position;

        direction.Normalize();
        // The direction is reversed, to match the negated look direction. Example: a mouse
        // straight to the right gives (1,0), reversed to (-1,0), so atan2 gives 180 degrees.
        direction *= -1;
        float rot_z = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // When the sprite is mirrored, 180 is added so the rotation matches the flipped scale. In
        // the example above, that gives 360.
        if (transform.localScale.x < 0)
        {
            rot_z += 180;
        }
        arrowSpawn.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
        CmdSpearToMouse(rot_z);

    }

    //When server is running
    #region ServerSide
    [Command]
    void CmdSetPlayerGotKey()
    {
        PlayerGotKey = true;
    }

    [Command]
    void CmdSetPlayerPos()
    {
        GameManager gameManagerInstance = GameObject.FindGameObjectWithTag("NetworkManager").GetComponent<GameManager>();

        // Runs on the server. Only while GameStartWarnTime is non-negative and GameStart is true
        // does it tell all clients to snap this player to its spawn.
        if (gameManagerInstance.GameStartWarnTime >= 0f && gameManagerInstance.GameStart)
        {
            RpcSetSpawnPos();
        }
    }

    [Command]
    void CmdSendAllID()
    {
        GameObject[] PlayersContainer = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject playerObject in PlayersContainer)
        {
            PlayerInfos playerInforInstance = playerObject.GetComponent<PlayerInfos>();
            RpcGetMyId(playerInforInstance.id, playerInforInstance.NetworkId, playerInforInstance.Team);
        }
    }

    [Command]
    void CmdGetMyID(int netId)
    {
        // SingleOrDefault throws if two players share a NetworkId, and returns null if none match.
        GameObject gObjetPlayer = GameObject.FindGameObjectsWithTag("Player").SingleOrDefault(x => x.GetComponent<PlayerInfos>().NetworkId == netId);
        PlayerInfos player = gObjetPlayer.GetComponent<PlayerInfos>();
        RpcGetMyId(player.id, player.NetworkId, player.Team);
    }

    [Command]
    void CmdLookRight(float xDifference)
    {
        // The server applies the flip, then relays it to all clients, including the sender, which
        // has already applied it.
        transform.localScale = new Vector3(Mathf.Sign(xDifference), transform.localScale.y, transform.localScale.z);
        RpcLookRight(xDifference);
    }

    [Command]
    void CmdSpearToMouse(float rot_z)
    {
        arrowSpawn.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
        RpcBowtoMouse(rot_z);
    }

    [Command]
    void CmdShoot(Vector3 worldMousePos)
    {

    }

    [Command]
    private void CmdJump()
    {
        playerAnimator.SetTrigger("Jump");
        rb.AddForce(Vector2.up * mJumpPower * character.HeroType.Jump);
        grounded = false;
    }

    [Command]
    void CmdHorizontalMove(float sign)
    {
        // Clamping keeps a sent value above 1 from moving the player faster than Speed per second.
        // The step uses the server's deltaTime.
        sign = Mathf.Clamp(sign, -1f, 1f);
        transform.Translate(Vector2.right * sign * Time.deltaTime * character.HeroType.Speed);
    }

    [Command]
    private void CmdChangeGravityScale(float gravity)
    {
        // Clamps into the range between the two gravity values, in either order. Example: start 1
        // and falling 2 allow only values from 1 to 2.
        rb.gravityScale = Mathf.Clamp(gravity, Mathf.Min(mStartGravity, mFallingGravity), Mathf.Max(mStartGravity, mFallingGravity));
    }


    #endregion

    #region ClientSide
    [ClientRpc]
    void RpcSetSpawnPos()
    {
        SetPlayerToSpawnPosition();
    }

    [ClientRpc]
    void RpcGetMyId(int id, uint netId, Team team)
    {
        IEnumerable<GameObject> gObjetPlayer = GameObject.FindGameObjectsWithTag("Player");
        // Each client looks up the player by NetworkIdentity netId, so that player must already
        // exist there; otherwise SingleOrDefault yields null.
        GameObject player = gObjetPlayer.SingleOrDefault(x => x.gameObject.GetComponent<NetworkIdentity>().netId.Value == netId);
        // The id is written both to this controller and to PlayerInfos, which
        // SetPlayerToSpawnPosition reads.
        player.GetComponent<PlayerController2>().PlayerId = id;
        PlayerInfos playerInfoLocalInstance = player.GetComponent<PlayerInfos>();

        playerInfoLocalInstance.NetworkId = netId;
        playerInfoLocalInstance.id = id;
        playerInfoLocalInstance.Team = team;
    }

    [ClientRpc]
    void RpcLookRight(float xDifference)
    {
        transform.localScale = new Vector3(Mathf.Sign(xDifference), transform.localScale.y, transform.localScale.z);
    }

    [ClientRpc]
    void RpcBowtoMouse(float rot_z)
    {
        arrowSpawn.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rot_z));
    }

    [ClientRpc]
    void RpcShoot(Vector2 direction)
    {
        GameObject projectile;
        projectile = Instantiate(arrowPrefab, arrowSpawn.position, arrowSpawn.rotation);
        // Speed is direction times 18. The arrow is destroyed after 50 seconds.
        projectile.GetComponent<Rigidbody2D>().velocity = direction * 2f * 9;
        Destroy(projectile, 50f);
    }

    [ClientRpc]
    public void RpcEnableKeySpawner()
    {
        // Each client finds its own object tagged KeySpawner and enables it.
        GameObject keySpawner = GameObject.FindWithTag("KeySpawner");
        keySpawner.GetComponent<SpawersManager>().EnableKeySpawner();
        
    }
    #endregion

    /// <summary>
    /// The force is applied locally at once, and a client sends it on to the server through CmdJump.
    /// A host is the server, so it sends nothing. Clearing grounded allows only one jump until the
    /// ray hits ground again.
    /// </summary>
    private void Jump()
    {
        if (grounded == true)
        {
            if (!isServer)
            {
                CmdJump();
            }
            playerAnimator.SetTrigger("Jump");
            rb.AddForce(Vector2.up * mJumpPower * character.HeroType.Jump);
            grounded = false;
        }
    }

    private void HorizontalMove()
    {
        float sign = (Input.GetAxis("Horizontal"));

        // Axis values within 0.05 of zero are ignored.
        if (Mathf.Abs(sign) <= EPSILONE)
        {
            return;
        }

        // Turns the analog axis into full speed, so 0.3 becomes 1 and -0.6 becomes -1.
        sign = Mathf.Sign(sign);
        // A host moves its own transform below, so only a client sends the move to the server.
        if (!isServer)
        {
            CmdHorizontalMove(sign);
        }
        transform.Translate(Vector2.right * sign * Time.deltaTime * character.HeroType.Speed);
    }

    private void ChangeGravityIfFalling()
    {
        // Falling means vertical velocity below -0.05. On each change of state, the gravity is set
        // locally and sent to the server.
        if (rb.velocity.y < -EPSILONE)
        {
            if (!mIsFalling)
            {
                rb.gravityScale = mFallingGravity;
                CmdChangeGravityScale(rb.gravityScale);
                mIsFalling = true;
            }
        }
        else
        {
            if (mIsFalling)
            {
                rb.gravityScale = mStartGravity;
                CmdChangeGravityScale(rb.gravityScale);
                mIsFalling = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the local player applies spear hits, and only spears from the other team count. On a
        // host TakeDamage applies it; a client sends the damage on to the server.
        if (isLocalPlayer && collision.tag == "Spear" && collision.gameObject.GetComponent<SpearManager>().GetTeam() != playerInfoInstance.GetTeam())
        {
            healthInstance.TakeDamage(1000);
            if (!isServer)
            {
                CmdTakeDamages(1000);
            }
        }

        // Keys are picked up only on the server. There the key object is destroyed and the flag is
        // set.
        if (collision.tag == "Key" && isServer)
        {
            Destroy(collision.gameObject);
            PlayerGotKey = true;
            
        }
    }

    [Command]
    void CmdTakeDamages(int amount)
    {
        healthInstance.TakeDamage(1000);
    }
}
