using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Counts keys delivered by players of ChestTeam and picks the chest animation from that count.
/// </summary>
public class ChestAnimAndEffect : NetworkBehaviour
{

	public Team ChestTeam;
    public int keys;

    public Animator ChestAnimator;

    void Start () {
		

	}

    void Update() {
		
	}

    void OnTriggerEnter2D (Collider2D collision) // when the chest touch the player
	{
        SpearManager spearManager = collision.gameObject.GetComponent<SpearManager>();
        // Null unless the collider carries a SpearManager, in which case this handler does nothing
        // past the log below.
        PlayerController2 tmpPlayerController = spearManager != null ? spearManager.playerInfoInstance.GetComponent<PlayerController2>() : null;
        Debug.Log(collision.tag + " touche le coffre");
        
        if(tmpPlayerController != null ) // verify if the player touch it
		{
			
            Debug.Log("salut2");
            Debug.Log("salut23");
            if (tmpPlayerController.PlayerGotKey) // verify if the player has the key
			{ 
				PlayerInfos playerStats = tmpPlayerController.GetComponent<PlayerInfos>();
                // Only a key carrier of the chest's own team counts; others are ignored.
                if (playerStats.Team == ChestTeam)
                {

                    // say to the gamedatamanager if the player has the key for the team blue
					if (playerStats.Team == Team.blue) // If the Team is blue
					{

                        // Not gated by isServer or isClient, so the team total is raised on every
                        // instance where this trigger fires.
                        GameObject.Find("NetworkManager").gameObject.GetComponent<GameManager>().BlueTeam.KeyInChest += 1;
                        if(isClient)
                        {
                            // keys is a local count only raised on clients. 1 sets "1Key", 2 sets
                            // "2Key", 3 or more sets "3Key". Earlier bools are never cleared, so
                            // they stay true.
                            keys += 1;
                            if (keys == 1)
                            {
                                ChestAnimator.SetBool("1Key", true);
                            }

                            else if (keys == 2)
                            {
                                ChestAnimator.SetBool("2Key", true);
                            }

                            else
                            {
                                ChestAnimator.SetBool("3Key", true);
                            }
                        }
                    }

					// say to the gamedatamanager if the player has the key for the team red
					if (playerStats.Team == Team.red) // if the team is red
					{
                        // Same steps as the blue branch, applied to the red total.
                        GameObject.Find("NetworkManager").gameObject.GetComponent<GameManager>().RedTeam.KeyInChest += 1;
                        if (isClient)
                        {
                            keys += 1;
                            if (keys == 1)
                            {
                                ChestAnimator.SetBool("1Key", true);
                            }

                            else if (keys == 2)
                            {
                                ChestAnimator.SetBool("2Key", true);
                            }

                            else
                            {
                                ChestAnimator.SetBool("3Key", true);
                            }
                        }
                    }

                    // The key is delivered, so the carrier's flag is cleared and a new entry adds nothing.
                    tmpPlayerController.PlayerGotKey = false;
                }
            }
        }
    }
}
