// Stand-in for Photon Realtime's client-side types (Player, Room, RoomOptions, DisconnectCause).
// Photon's cloud can't be had here; PhotonNetwork in Pun.cs talks to an in-process server instead.
using System.Collections.Generic;

namespace Photon.Realtime
{
    public class Player
    {
        public int ActorNumber { get; internal set; }
        public string NickName { get; set; } = "";
        public bool IsLocal { get; internal set; }
        public bool IsMasterClient => Photon.Pun.PhotonNetwork.CurrentRoom?.master == this;
        public override string ToString() => $"#{ActorNumber:00} '{NickName}'";
    }

    public class Room
    {
        public string Name { get; internal set; }
        public int MaxPlayers { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        internal string region;
        internal Player master;
        internal int nextActor = 1;
        internal readonly List<Player> players = new List<Player>();
        public int PlayerCount => players.Count;
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
    }

    public class TypedLobby { }

    public enum DisconnectCause
    {
        None, ExceptionOnConnect, Exception, ServerTimeout, ClientTimeout, DisconnectByServerLogic,
        DisconnectByServerReasonUnknown, InvalidAuthentication, MaxCcuReached, InvalidRegion,
        OperationNotAllowedInCurrentState, DisconnectByClientLogic,
    }

    public class AppSettings
    {
        /// <summary>
        /// PUN treats an unset FixedRegion as a call to pick the best region by ping; this stub
        /// keeps the string as given.
        /// </summary>
        public string FixedRegion = "";
    }
}
