// Plain stand-in for Photon PUN 2 and Photon's cloud (Photon.Pun, Photon.Realtime, Photon.Pun.Simple,
// ExitGames.Client.Photon and its StructWrapping), which can't be had here. No network: one local
// client, rooms that live in this process, and other players that the example brings in, who send nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>Gives null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }
    }

    public class EventData
    {
        public byte Code;
        public int Sender;
        public object CustomData;
    }

    public enum DeliveryMode { Reliable }

    public struct SendOptions
    {
        public bool Reliability;
        public DeliveryMode DeliveryMode;
    }
}

namespace ExitGames.Client.Photon.StructWrapping
{
    public static class StructWrapperExtensions
    {
        public static bool IsType<T>(this object obj) => obj is T;
    }
}

namespace Photon.Realtime
{
    public class Player
    {
        public int ActorNumber;
        public string NickName;
        public bool IsLocal;
        public Hashtable CustomProperties = new Hashtable();
        internal Room room;

        public bool IsMasterClient => room != null && room.masterClientId == ActorNumber;

        /// <summary>Merges the keys into CustomProperties; OnPlayerPropertiesUpdate follows.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (var pair in propertiesToSet) CustomProperties[pair.Key] = pair.Value;
            Pun.PhotonNetwork.Callback(t => t.OnPlayerPropertiesUpdate(this, propertiesToSet));
            return true;
        }
    }

    public class Room
    {
        public string Name;
        public int MaxPlayers;
        public bool IsOpen;
        public Dictionary<int, Player> Players = new Dictionary<int, Player>();
        internal int masterClientId, lastActor;

        internal void Add(Player player)
        {
            player.ActorNumber = ++lastActor;
            player.room = this;
            Players.Add(player.ActorNumber, player);
            if (Players.Count == 1) masterClientId = player.ActorNumber;
        }

        internal void Remove(Player player)
        {
            Players.Remove(player.ActorNumber);
            player.room = null;
            if (masterClientId == player.ActorNumber && Players.Count > 0) masterClientId = Players.Keys.Min();
        }
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool IsOpen, IsVisible;
    }

    public class RaiseEventOptions
    {
        public EventCaching CachingOption;
        public ReceiverGroup Receivers;
    }

    public enum ReceiverGroup { All, MasterClient }

    public enum EventCaching { AddToRoomCache }

    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, Joined, Disconnected }

    public interface IOnEventCallback
    {
        void OnEvent(EventData photonEvent);
    }
}

namespace Photon.Pun
{
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
    }

    public static class PhotonNetwork
    {
        static readonly List<object> targets = new List<object>();
        static readonly List<Action> pending = new List<Action>();
        static readonly List<Room> rooms = new List<Room>();

        public static Player LocalPlayer { get; private set; } = new Player { IsLocal = true };
        public static ClientState NetworkClientState { get; private set; } = ClientState.PeerCreated;
        public static bool AutomaticallySyncScene { get; set; }
        public static Room CurrentRoom => LocalPlayer.room;
        public static bool IsMasterClient => LocalPlayer.IsMasterClient;
        public static int CountOfRooms => rooms.Count;
        public static Player[] PlayerList => CurrentRoom == null ? new Player[0] : CurrentRoom.Players.Values.OrderBy(p => p.ActorNumber).ToArray();

        public static void AddCallbackTarget(object target) { if (!targets.Contains(target)) targets.Add(target); }
        public static void RemoveCallbackTarget(object target) => targets.Remove(target);

        /// <summary>Runs on the next dispatch for every callback target; an exception is logged and the rest still run.</summary>
        internal static void Callback(Action<MonoBehaviourPunCallbacks> call) => Later(target =>
        {
            if (target is MonoBehaviourPunCallbacks callbacks) call(callbacks);
        });

        static void Later(Action<object> call) => pending.Add(() =>
        {
            foreach (object target in targets.ToList())
                try { call(target); } catch (Exception e) { Engine.LogException(e); }
        });

        public static bool ConnectUsingSettings()
        {
            NetworkClientState = ClientState.ConnectingToMasterServer;
            pending.Add(() =>
            {
                NetworkClientState = ClientState.ConnectedToMasterServer;
                Callback(t => t.OnConnectedToMaster());
            });
            return true;
        }

        public static void Disconnect()
        {
            if (CurrentRoom != null) CurrentRoom.Remove(LocalPlayer);
            rooms.RemoveAll(r => r.Players.Count == 0);
            NetworkClientState = ClientState.Disconnected;
        }

        /// <summary>Fails when no open room has space.</summary>
        public static bool JoinRandomRoom()
        {
            Room room = rooms.FirstOrDefault(r => r.IsOpen && r.Players.Count < r.MaxPlayers);
            if (room == null) Callback(t => t.OnJoinRandomFailed(32760, "No match found"));
            else Join(room);
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions)
        {
            var room = new Room { Name = roomName, MaxPlayers = roomOptions.MaxPlayers, IsOpen = roomOptions.IsOpen };
            rooms.Add(room);
            Join(room);
            return true;
        }

        static void Join(Room room)
        {
            room.Add(LocalPlayer);
            NetworkClientState = ClientState.Joined;
            Callback(t => t.OnJoinedRoom());
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            CurrentRoom.Remove(LocalPlayer);
            rooms.RemoveAll(r => r.Players.Count == 0);
            NetworkClientState = ClientState.ConnectedToMasterServer;
            Callback(t => t.OnLeftRoom());
            return true;
        }

        /// <summary>Another player enters the current room.</summary>
        public static void AddOtherPlayer(string nickName)
        {
            var player = new Player { NickName = nickName };
            CurrentRoom.Add(player);
            Callback(t => t.OnPlayerEnteredRoom(player));
        }

        /// <summary>That player leaves the current room again.</summary>
        public static void RemoveOtherPlayer(string nickName)
        {
            Player player = CurrentRoom.Players.Values.First(p => !p.IsLocal && p.NickName == nickName);
            CurrentRoom.Remove(player);
            Callback(t => t.OnPlayerLeftRoom(player));
        }

        /// <summary>Loads the scene here; the room's other players, who have no client here, load nothing.</summary>
        public static void LoadLevel(string levelName) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);

        /// <summary>Goes, on the next dispatch, to the callback targets when its receivers include the local client.</summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            var data = new EventData { Code = eventCode, Sender = LocalPlayer.ActorNumber, CustomData = eventContent };
            ReceiverGroup receivers = raiseEventOptions.Receivers;
            if (receivers == ReceiverGroup.All || receivers == ReceiverGroup.MasterClient && IsMasterClient)
                Later(target => (target as IOnEventCallback)?.OnEvent(data));
            return true;
        }

        internal static void Dispatch()
        {
            List<Action> now = pending.ToList();
            pending.Clear();
            foreach (Action action in now) action();
        }

        internal static void Reset()
        {
            targets.Clear();
            pending.Clear();
            rooms.Clear();
            LocalPlayer = new Player { IsLocal = true };
            NetworkClientState = ClientState.PeerCreated;
        }
    }
}

namespace Photon.Pun.Simple
{
    public interface IOnPostSimulate
    {
        void OnPostSimulate(int frameId, int subFrameId, bool isNetTick);
    }

    public static class TickEngineSettings
    {
        public static int sendEveryXTick = 3;
    }

    /// <summary>Calls the registered objects each fixed tick, with isNetTick on every sendEveryXTick-th one.</summary>
    public static class NetMasterCallbacks
    {
        static readonly List<IOnPostSimulate> onPostSimulates = new List<IOnPostSimulate>();
        static int tick, frameId;

        public static void RegisterCallbackInterfaces(object comp, bool add = true, bool delay = false)
        {
            if (!(comp is IOnPostSimulate callback)) return;
            if (add) onPostSimulates.Add(callback);
            else onPostSimulates.Remove(callback);
        }

        internal static void Tick()
        {
            int subFrameId = tick++ % TickEngineSettings.sendEveryXTick;
            bool isNetTick = subFrameId == TickEngineSettings.sendEveryXTick - 1;
            if (isNetTick) frameId++;
            foreach (IOnPostSimulate callback in onPostSimulates.ToList())
                try { callback.OnPostSimulate(frameId, subFrameId, isNetTick); } catch (Exception e) { Engine.LogException(e); }
        }
    }
}
