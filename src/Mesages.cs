using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class Mesages : NetworkBehaviour
{
	public Transform arrowSpawn;
	public GameObject arrowPrefab;
	public InputField inputField;
	public Renderer cubeMat;
	public bool isGreen = false;
	Rigidbody2D rb;

	/// <summary>
	/// The hook runs on clients when the server changes this value. With a hook set, UNET does not
	/// assign the field, so the hook must store it.
	/// </summary>
	[SyncVar(hook = "OnVarSynced")]
	public string varToSync;


	//**************************************Synced Variables*******************************************
	public void OnVarSynced(string syncedVar)
	{
		inputField.text = syncedVar;

		// Without this line the field keeps its old value on clients.
		varToSync = syncedVar;
		if (isLocalPlayer)
		{
			//Do Nothing
		}

		if (!isLocalPlayer)
		{
			//Do nothing
		}
	}

	void FixedUpdate()
	{
		if (isServer)
		{
		}

		if (isLocalPlayer)
		{
			float horizontalInput = Input.GetAxis("Horizontal");
			//some movement code here
			transform.Translate(Vector2.right * horizontalInput * 10 * Time.deltaTime);
			//Get the Screen positions of the object
			Vector2 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
			Vector2 playerPos = Camera.main.WorldToViewportPoint(transform.position);
			// Player's offset from the viewport centre, where (0.5, 0.5) is the centre.
			Vector2 fromCenterToPlayer = new Vector2(playerPos.x - 0.5f, playerPos.y - 0.5f);
			// Vector from the player to the mouse in viewport units.
			Vector2 fromPlayerToMouse = new Vector2(mousePos.x - 0.5f, mousePos.y - 0.5f) - fromCenterToPlayer;
			// Vector2.Angle is unsigned, from 0 to 180 degrees, and measured from straight up.
			float ZAngle = Vector2.Angle(Vector2.up, fromPlayerToMouse);

			if (fromPlayerToMouse.x >0)
			{
				ZAngle = 90 - ZAngle;
			}
			else
			{
				ZAngle = 90 + ZAngle;
			}
			Quaternion rot = Quaternion.identity;
			rot.eulerAngles = new Vector3(0, 0, ZAngle);
			// The server rotates its own copy and relays the rotation to every client.
			CmdRotateWeapond(rot);
			// Set locally as well, so the local aim does not wait for the server round trip.
			arrowSpawn.rotation = rot;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (isServer)
		{
			//Put in Update not on start for anything that is synced varvalues
			varToSync = inputField.text;
		}

		if (isLocalPlayer)
		{
			if (Input.GetKeyDown(KeyCode.Mouse0))
			{
				Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				CmdPlayerShoot(worldMousePos);
			}
		}
	}

	[Command]
	void CmdRotateWeapond(Quaternion quat)
	{
		arrowSpawn.rotation = quat;
		RpcRotateWeapon(quat);
	}
	[Command]
	void CmdMousePosition(Vector2 direction)
	{
	}
	[Command]
	void CmdPlayerShoot(Vector3 worldMousePos)
	{
		// A plain Instantiate, not NetworkServer.Spawn: each client other than the host builds its
		// own arrow from RpcPlayerShoot.
		GameObject arrow = Instantiate(arrowPrefab, arrowSpawn.position, arrowSpawn.rotation);

		Vector2 direction = worldMousePos - arrowSpawn.transform.position;
		direction.Normalize();
		// Speed is 2 * 25 = 50 units per second along the unit direction.
		arrow.GetComponent<Rigidbody2D>().velocity = direction * 2f * 25;
		// The arrow is removed after 100 seconds.
		Destroy(arrow, 100);
		RpcPlayerShoot(direction,arrowSpawn.rotation);
	}

	[ClientRpc]
	void RpcRotateWeapon(Quaternion quat)
	{
		arrowSpawn.rotation = quat;
	}
	[ClientRpc]
	void RpcPlayerShoot(Vector2 direction, Quaternion quat)
	{
		// The host already has the arrow that CmdPlayerShoot built.
		if (isServer)
		{
			return;
		}
		GameObject arrow = Instantiate(arrowPrefab, arrowSpawn.position, quat);
		arrow.GetComponent<Rigidbody2D>().velocity = direction * 2f*25;
		Destroy(arrow, 100);
	}

	[Command]
	void CmdChangeColor()
	{
		RpcChangeColor();
	}

	[ClientRpc]
	void RpcChangeColor()
	{
		ChangeColor();
		if (isLocalPlayer)
		{
			//Local player
		}

		if (!isLocalPlayer)
		{
			//Other Client
		}
	}

	[ClientRpc]
	void RpcSendToServer()
	{
		RpcChangeColor();

		//Now Send to all the other Clients
		CmdSendToClients();
	}

	[Command]
	void CmdSendToClients()
	{
	}

	void ChangeColor()
	{
		if (isGreen)
		{
			cubeMat.material.color = Color.yellow;
		}
		else
		{
			cubeMat.material.color = Color.green;
		}
		// Each call flips the colour, so the flag records which colour comes next.
		isGreen = !isGreen;
	}


	//this is for a button click on the local player. This will fire a button command
	public void ButtonCommand()
	{
		// Clients ask the server to change colour. The host uses ButtonRPC instead.
		if (!isServer)
		{
			CmdChangeColor();
		}
	}

	//this is for a button click on the server player. This will fire a button RPC to all clients.
	public void ButtonRPC()
	{
		if (isServer)
		{
			RpcChangeColor();
		}
	}
}
