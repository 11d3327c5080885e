// Stand-in for Photon PUN and its cloud, in the process: the lobby lists the rooms this client creates and the
// rooms the host opens as other players would. Callbacks reach the scene's scripts a frame later, as PUN's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int capacity) : base(capacity) { }
		public new object this[object key]
		{
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer { }
public class PhotonMessageInfo { }
public class TypedLobby { }
public class NetworkingPeer { public bool loadingLevelAndPausedNetwork; }

public class PhotonStream
{
	readonly Queue<object> data = new Queue<object>();
	public bool isWriting;
	public void SendNext(object obj) { data.Enqueue(obj); }
	public object ReceiveNext() { return data.Dequeue(); }
}

public class RoomOptions
{
	public byte maxPlayers;
	public ExitGames.Client.Photon.Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class RoomInfo
{
	public string name;
	public int playerCount;
	public int maxPlayers;
	public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
}
public class Room : RoomInfo { }

public class PhotonView : UnityEngine.MonoBehaviour
{
	public bool isMine = true;
	/// <summary>Runs the [PunRPC] method on this object; there is no other client to reach.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// The target is ignored and the call runs at once on this object, where PUN sends it
		// through the server to the targeted clients; the method run is the first [PunRPC] method
		// with this name and parameter count, searched component by component and up each base
		// type.
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = mb.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null && x.GetParameters().Length == parameters.Length);
				if (m != null) { m.Invoke(mb, parameters); return; }
			}
	}
}

public static class PhotonNetwork
{
	static readonly List<Room> cloud = new List<Room>();
	static readonly Queue<string> callbacks = new Queue<string>();
	static bool online;
	public static bool offlineMode;
	public static bool autoJoinLobby = true;
	public static bool isMessageQueueRunning = true;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static Room room;

	public static bool connected { get { return online || offlineMode; } }

	/// <summary>Opens a room in the cloud as another player would (the host's room command).</summary>
	public static void OpenRoom(string name, int players, int max, int minutes)
	{
		Room r = new Room { name = Guid.NewGuid().ToString(), playerCount = players, maxPlayers = max };
		r.customProperties["r"] = name;
		r.customProperties["t"] = minutes;
		r.customProperties["u"] = DateTime.UtcNow.Ticks;
		cloud.Add(r);
		if (online) Queue("OnReceivedRoomListUpdate");
	}
	public static void ResetCloud() { cloud.Clear(); callbacks.Clear(); online = false; offlineMode = false; room = null; }

	static void Queue(string callback)
	{
		callbacks.Enqueue(callback);
		if (!Engine.frameHooks.Contains(Deliver)) Engine.frameHooks.Add(Deliver);
	}
	/// <summary>Sends the waiting callbacks to every script in the scene.</summary>
	static void Deliver()
	{
		while (callbacks.Count > 0)
		{
			string name = callbacks.Dequeue();
			foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
				Engine.Send(mb, name);
		}
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		// Unlike PUN, no server is contacted and gameVersion is ignored; the connection counts as
		// made at once.
		offlineMode = false;
		online = true;
		Queue("OnConnectedToMaster");
		if (autoJoinLobby) JoinLobby();
		return true;
	}
	public static bool JoinLobby()
	{
		Queue("OnJoinedLobby");
		Queue("OnReceivedRoomListUpdate");
		return true;
	}
	public static RoomInfo[] GetRoomList() { return cloud.ToArray(); }

	/// <summary>A full or unknown room is refused.</summary>
	public static bool JoinRoom(string roomName)
	{
		Room r = cloud.FirstOrDefault(x => x.name == roomName);
		if (r == null || r.playerCount >= r.maxPlayers) { Queue("OnPhotonJoinRoomFailed"); return true; }
		r.playerCount++;
		room = r;
		Queue("OnJoinedRoom");
		return true;
	}
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected) return false;
		Room r = new Room { name = roomName ?? Guid.NewGuid().ToString(), playerCount = 1, maxPlayers = roomOptions.maxPlayers };
		foreach (var kv in roomOptions.customRoomProperties) r.customProperties[kv.Key] = kv.Value;
		cloud.Add(r);
		room = r;
		Queue("OnCreatedRoom");
		Queue("OnJoinedRoom");
		return true;
	}
	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		// Unlike PUN, this needs no joined room, ignores group and marks any view as owned.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
		PhotonView pv = go.GetComponent<PhotonView>();
		if (pv) pv.isMine = true;
		return go;
	}

	/// <summary>Leaves the room (a room left empty closes) and goes offline.</summary>
	public static void Disconnect()
	{
		if (room != null && --room.playerCount <= 0) cloud.Remove(room);
		room = null;
		if (!online) return;
		online = false;
		Queue("OnDisconnectedFromPhoton");
	}
}
