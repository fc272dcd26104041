/*
 * Creates a new copy of the assigned lobby object on each call.
 */
using UnityEngine;

public class MultiplayerStartup : MonoBehaviour 
{
	public GameObject multiplayerLobby;
	
	public void StartMultiplayer()
	{
		Instantiate(multiplayerLobby);
	}
}
