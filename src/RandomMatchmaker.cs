using UnityEngine;

public class RandomMatchmaker : MonoBehaviour
{
	string logMessage = "";
	string curMessage = "";
	string lastMessage = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		// The version string keeps clients with different versions apart.
		PhotonNetwork.ConnectUsingSettings("0.1");
	}
	
	// This is just to display some connection infos via GUI
	void OnGUI()
	{
		curMessage = PhotonNetwork.connectionStateDetailed.ToString();
		
		// The log grows once per state change, not once per frame.
		if (lastMessage != curMessage)
		{
			logMessage += curMessage + '\n';
			lastMessage = curMessage;
		}
		
		GUILayout.Label(logMessage);
	}

	// join or create a random room if we are inside a lobby
	void OnJoinedLobby()
	{
		PhotonNetwork.JoinRandomRoom();
	}
	
	// create a new room as there is no room to join yet
	void OnPhotonRandomJoinFailed()
	{
		// Passing null lets the server name the room.
		PhotonNetwork.CreateRoom(null);
	}
}
