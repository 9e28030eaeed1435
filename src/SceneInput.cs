/*
 * Reads keyboard shortcuts every frame for the player cached from Registry.player. Keys 1 to 3
 * make the Registry component on Registry.settings change to player 0, 1 or 2, and G calls
 * BotCtrl.GetPlayerData. Keypad 0 to 9 call SetPlayerData with that digit, while keypad plus and
 * minus pass the result of Registry.GetNextSavePos or GetPrevSavePos instead.
 */
using UnityEngine;

public class SceneInput : MonoBehaviour
{
    [HideInInspector]
    public GameObject player;


    void Start()
    {
    	// Read only once, so if Registry.player is not yet set when this Start runs, or is
    	// replaced later, this field is not updated and ReadKeys keeps using the old value.
    	player = Registry.player;
    }
 
   	void Update()
   	{
   		ReadKeys();
    }
    
    private void ReadKeys()
    {
    	// With no player, every shortcut is ignored, including the player changes through
    	// Registry.settings.
    	if(player)
        {
            // Each key is checked separately, so several keys pressed in the same frame all act,
            // in the order written here.
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                Registry.settings.GetComponent<Registry>().ChangePlayer(0);
            }
            
            if(Input.GetKeyDown(KeyCode.Alpha2))
            {
                Registry.settings.GetComponent<Registry>().ChangePlayer(1);
            }

            if(Input.GetKeyDown(KeyCode.Alpha3))
            {
                Registry.settings.GetComponent<Registry>().ChangePlayer(2);
            }
            
            // get player position
            if(Input.GetKeyDown(KeyCode.G))
            {
                player.GetComponent<BotCtrl>().GetPlayerData();
            }

            // set player position
            if(Input.GetKeyDown(KeyCode.Keypad0))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(0);
            }

            if(Input.GetKeyDown(KeyCode.Keypad1))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(1);
            }

            if(Input.GetKeyDown(KeyCode.Keypad2))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(2);
            }

            if(Input.GetKeyDown(KeyCode.Keypad3))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(3);
            }

            if(Input.GetKeyDown(KeyCode.Keypad4))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(4);
            }

            if(Input.GetKeyDown(KeyCode.Keypad5))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(5);
            }

            if(Input.GetKeyDown(KeyCode.Keypad6))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(6);
            }

            if(Input.GetKeyDown(KeyCode.Keypad7))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(7);
            }

            if(Input.GetKeyDown(KeyCode.Keypad8))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(8);
            }

            if(Input.GetKeyDown(KeyCode.Keypad9))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(9);
            }

            if(Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(Registry.GetNextSavePos());
            }

            if(Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                player.GetComponent<BotCtrl>().SetPlayerData(Registry.GetPrevSavePos());
            }
        }
    }
}
