using UnityEngine;

/// <summary>
/// Popup Multiplayer status.
/// </summary>
public class PopupMultiplayerStatus : MonoBehaviour 
{
	public MultiplayerStatus.PlayerStatus playerStatus = MultiplayerStatus.PlayerStatus.Busy;
	
	
	// Use this for initialization
	void Start () 
	{
		// The status is sent once, on Start. Later changes to playerStatus are not sent.
		MultiplayerStatus.SetStatus(this, playerStatus);
	}
}
