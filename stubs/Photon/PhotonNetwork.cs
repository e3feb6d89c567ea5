// A plain stand-in for the matchmaking server and its client library: in process, with no network.
// The server accepts at once and keeps rooms by game version; callbacks go to every object of the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PeerState { PeerCreated, JoinedLobby, Joined }

public static class PhotonNetwork
{
	public static Dictionary<string, List<string>> rooms = new Dictionary<string, List<string>>();
	public static PeerState connectionStateDetailed = PeerState.PeerCreated;
	static string gameVersion;

	public static void ConnectUsingSettings(string version)
	{
		gameVersion = version;
		connectionStateDetailed = PeerState.JoinedLobby;
		Send("OnJoinedLobby");
	}

	public static void JoinRandomRoom()
	{
		if (rooms.ContainsKey(gameVersion))
			connectionStateDetailed = PeerState.Joined;
		else
			Send("OnPhotonRandomJoinFailed");
	}

	public static void CreateRoom(string name)
	{
		if (!rooms.ContainsKey(gameVersion))
			rooms[gameVersion] = new List<string>();
		rooms[gameVersion].Add(name ?? Guid.NewGuid().ToString());
		connectionStateDetailed = PeerState.Joined;
	}

	static void Send(string message)
	{
		foreach (GameObject o in GameObject.all.ToArray())
			o.SendMessage(message);
	}
}
