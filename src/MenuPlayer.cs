/*
 * The master client picks a map number, 3 or 4, with even odds. Every client then stores that
 * number in menu and redraws its match text.
 */
using UnityEngine;
using Photon.Pun;

public class MenuPlayer : MonoBehaviourPunCallbacks
{
    
    void Start()
    {
        if (PhotonNetwork.IsMasterClient == true)
        {
            int 隨機回合;
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                隨機回合 = 3;
            }
            else
            {
                隨機回合 = 4;
            }
            // AllBuffered keeps this call on the server, so players who join the room later also
            // run it and see the same map.
            photonView.RPC("初始化地圖", RpcTarget.AllBuffered, 隨機回合);
        }
        
    }
    [PunRPC]
    void 初始化地圖(int x)
    {
        Debug.Log(x);
        menu.instance.RandomRoom = x;
        menu.instance.刷新配對訊息();
    }
}
