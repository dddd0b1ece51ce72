// Stand-in for Photon PUN 2 and, behind it, Photon's cloud: an in-process server (PhotonServer)
// with rooms, players and a prefab registry. Callbacks are queued and dispatched on a later frame
// to the active MonoBehaviourPunCallbacks, as PUN does. Other clients exist only as players the
// host adds; an RPC addressed to one of them runs on its object here, standing in for its client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
    public class PunRPC : Attribute { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonStream
    {
        readonly Queue<object> data;
        public bool IsWriting { get; }
        public PhotonStream(bool write, IEnumerable<object> incoming = null)
        {
            IsWriting = write;
            data = new Queue<object>(incoming ?? Enumerable.Empty<object>());
        }
        public void SendNext(object obj) => data.Enqueue(obj);
        public object ReceiveNext() => data.Dequeue();
        public object[] ToArray() => data.ToArray();
    }

    public struct PhotonMessageInfo
    {
        public Player Sender;
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID;
        public Player Owner;
        /// <summary>What this client last wrote for the view in OnPhotonSerializeView.</summary>
        [NonSerialized] public object[] LastSent = new object[0];
        /// <summary>
        /// A view with no owner counts as mine here even off the master client; in PUN such a room
        /// object is controlled by the master client alone.
        /// </summary>
        public bool IsMine => Owner == null || Owner.IsLocal;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // Others and OthersBuffered run nowhere here, not even on host-added players' objects;
            // PUN delivers them to the other clients and keeps buffered ones for later joiners,
            // which this stub does not.
            if (target != RpcTarget.Others && target != RpcTarget.OthersBuffered) Run(methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters) => Run(methodName, parameters);

        void Run(string methodName, object[] parameters)
        {
            foreach (var script in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC)));
                if (m == null) continue;
                try { m.Invoke(script, parameters); }
                catch (TargetInvocationException e) { Engine.Report(script, methodName, e.InnerException); }
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        /// <summary>The PhotonView on this object or its nearest parent.</summary>
        public PhotonView photonView
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<PhotonView>() is PhotonView v) return v;
                return null;
            }
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    /// <summary>The in-process server and the host's hand on the other clients. Not part of PUN.</summary>
    public static class PhotonServer
    {
        /// <summary>Prefabs by name, what PhotonNetwork.Instantiate clones (Resources in Unity).</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Room> rooms = new List<Room>();
        /// <summary>How many clients the server takes at once; a connect past it fails with MaxCcuReached.</summary>
        public static int MaxCcu = 20;
        static readonly Dictionary<int, int> viewCounters = new Dictionary<int, int>();
        static readonly List<(int frame, Action<MonoBehaviourPunCallbacks> call)> queue = new List<(int, Action<MonoBehaviourPunCallbacks>)>();

        internal static void Enqueue(Action<MonoBehaviourPunCallbacks> call) => queue.Add((Time.frameCount, call));

        /// <summary>Forgets rooms and the connection, as a fresh start of the program; the prefabs stay.</summary>
        public static void Reset()
        {
            rooms.Clear(); queue.Clear(); viewCounters.Clear();
            PhotonNetwork.connected = false; PhotonNetwork.room = null;
            PhotonNetwork.LocalPlayer = new Player { IsLocal = true };
            Engine.FrameEnd += Dispatch;
        }

        static void Dispatch()
        {
            var due = queue.Where(q => q.frame < Time.frameCount).ToList();
            queue.RemoveAll(due.Contains);
            foreach (var (_, call) in due)
                foreach (var target in Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviourPunCallbacks>())
                             .Where(c => c && c.isActiveAndEnabled).ToList())
                {
                    try { call(target); }
                    catch (Exception e) { Engine.Report(target, "callback", e); }
                }
            foreach (var view in Engine.Objects.SelectMany(g => g.GetComponents<PhotonView>()).Where(v => v.IsMine && v.Owner != null))
            {
                var stream = new PhotonStream(true);
                // PUN serializes only the view's observed components, at
                // PhotonNetwork.SerializationRate; here every IPunObservable on the object writes
                // each frame, and no reading side is run.
                foreach (var o in view.gameObject.GetComponents<IPunObservable>()) o.OnPhotonSerializeView(stream, new PhotonMessageInfo { Sender = view.Owner });
                view.LastSent = stream.ToArray();
            }
        }

        /// <summary>Another client's player joins the room this client is in; null when it can't.</summary>
        public static Player Join(string nickName = "")
        {
            var room = PhotonNetwork.room;
            if (room == null || !room.IsOpen || (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)) return null;
            var p = new Player { ActorNumber = room.nextActor++, NickName = nickName };
            room.players.Add(p);
            Enqueue(c => c.OnPlayerEnteredRoom(p));
            return p;
        }

        /// <summary>Clones a registered prefab for its owner: ViewID = actor × 1000 + n, set before the copy wakes.</summary>
        public static GameObject Spawn(Player owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            if (!Prefabs.TryGetValue(prefabName, out var prefab)) throw new ArgumentException("no prefab " + prefabName);
            return Engine.Clone(prefab, position, rotation, copy =>
            {
                var view = copy.GetComponent<PhotonView>();
                if (view == null) return;
                viewCounters[owner.ActorNumber] = viewCounters.TryGetValue(owner.ActorNumber, out var n) ? n + 1 : 1;
                view.ViewID = owner.ActorNumber * 1000 + viewCounters[owner.ActorNumber];
                view.Owner = owner;
            });
        }
    }

    public static class PhotonNetwork
    {
        internal static bool connected;
        internal static Room room;
        static string region;
        public static Player LocalPlayer { get; internal set; } = new Player { IsLocal = true };
        public static ServerSettings PhotonServerSettings = new ServerSettings();
        public static bool AutomaticallySyncScene { get; set; }
        public static bool IsConnected => connected;
        public static bool InRoom => room != null;
        public static Room CurrentRoom => room;
        public static Player[] PlayerListOthers => room == null ? new Player[0] : room.players.Where(p => !p.IsLocal).ToArray();
        public static bool IsMasterClient => room != null && room.master == LocalPlayer;
        public static string CloudRegion => connected ? region : null;

        public static bool ConnectUsingSettings()
        {
            if (connected) return false;
            if (PhotonServer.MaxCcu < 1)
            {
                PhotonServer.Enqueue(c => c.OnDisconnected(DisconnectCause.MaxCcuReached));
                return true;
            }
            connected = true;
            region = PhotonServerSettings.AppSettings.FixedRegion;
            PhotonServer.Enqueue(c => c.OnConnectedToMaster());
            return true;
        }

        public static bool JoinRandomRoom()
        {
            if (!connected || room != null) return false;
            var found = PhotonServer.rooms.FirstOrDefault(r => r.region == region && r.IsOpen && r.IsVisible
                                                              && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers));
            if (found == null) PhotonServer.Enqueue(c => c.OnJoinRandomFailed(32760, "No match found"));
            else Enter(found);
            return true;
        }

        /// <summary>
        /// PUN calls OnCreatedRoom before OnJoinedRoom and rejects a name already in use with
        /// OnCreateRoomFailed; here only OnJoinedRoom is queued and names may repeat.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
        {
            if (!connected || room != null) return false;
            roomOptions ??= new RoomOptions();
            var r = new Room { Name = roomName, MaxPlayers = roomOptions.MaxPlayers, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible, region = region };
            PhotonServer.rooms.Add(r);
            Enter(r);
            r.master = LocalPlayer;
            return true;
        }

        static void Enter(Room r)
        {
            room = r;
            LocalPlayer.ActorNumber = r.nextActor++;
            r.players.Add(LocalPlayer);
            PhotonServer.Enqueue(c => c.OnJoinedRoom());
        }

        static void Leave()
        {
            room.players.Remove(LocalPlayer);
            if (room.players.All(p => !p.IsLocal)) PhotonServer.rooms.Remove(room);
            room = null;
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (room == null) return false;
            Leave();
            PhotonServer.Enqueue(c => c.OnLeftRoom());
            return true;
        }

        public static void Disconnect()
        {
            if (!connected) return;
            if (room != null) Leave();
            connected = false;
            PhotonServer.Enqueue(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        /// <summary>
        /// group and data are ignored, so the view gets no InstantiationData; PUN also refuses
        /// outside a room, logging an error and returning null, while this spawns anyway.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) =>
            PhotonServer.Spawn(LocalPlayer, prefabName, position, rotation);

        /// <summary>
        /// Destroys the object only here; PUN's network destroy also removes it on the other
        /// clients in the room.
        /// </summary>
        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

        /// <summary>
        /// Loads only on this client; in PUN, with AutomaticallySyncScene set, the master client's
        /// load is followed by the others in the room.
        /// </summary>
        public static void LoadLevel(int levelNumber) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber);

        /// <summary>The in-process server answers at once: the round trip is 0 ms.</summary>
        public static int GetPing() => 0;
    }
}
