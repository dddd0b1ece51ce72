/*
 * Turns mouse movement into view rotation for the local player. Horizontal movement turns
 * playerbody, and vertical movement builds a pitch angle in xRotation that is applied to this
 * object. The per-frame mouse deltas are shared through Photon. On copies owned by other players,
 * the camera is switched off and no input is read.
 */
using mp.move;
using UnityEngine;
using Photon.Pun;//*****連結Photon.Pun

public class MouseLookOnline : MonoBehaviourPunCallbacks,IPunObservable
{
    public float mouseSenstivity = 12;
    public float mouseX;
    public float mouseY;
    public Transform playerbody;
    public float xRotation;
    public GameObject camera;
    #region PHOTON
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The writer sends mouseX and then mouseY, and the reader takes them back in the same
        // order, so the two branches must keep matching order.
        if (stream.IsWriting)
        {
            
            stream.SendNext(mouseX);
            stream.SendNext(mouseY);
        }
        else
        {
            mouseX = (float)stream.ReceiveNext();
            mouseY = (float)stream.ReceiveNext();
        }     
    }
    #endregion
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;//讓滑鼠不跑出螢幕外
    }

   
    void Update()
    {
        if (photonView.IsMine == true)
        {
            mouseMove();
        }
        else
        {
            // Turns off the camera on another player's copy, so only the owner's camera renders on
            // this client.
            camera.active = false; 
            mouseX = 0f;
            xRotation = 0f;
        }
    }
    public void mouseMove()
    {              
            //***設定滑鼠轉動 水平
            mouseX = Input.GetAxis("Mouse X") * mouseSenstivity * Time.deltaTime;//***獲取滑鼠x軸位置***時間差讓相同時間不會因為電腦不同動速度不同*滑鼠靈敏度
            mouseY = Input.GetAxis("Mouse Y") * mouseSenstivity * Time.deltaTime;//***獲取滑鼠y軸位置                        
                  //滑鼠給玩家方向***旋轉的度
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
            //***設定滑鼠轉動 垂直
            playerbody.Rotate(Vector3.up * mouseX);        
            // Moving the mouse up gives a positive Mouse Y, and subtracting it lowers the pitch
            // angle, so the view tilts up. The new angle is applied on the next call, because
            // localRotation was already set above from the previous value.
            xRotation -= mouseY;//[***獲取滑鼠Y]滑鼠往上***讓Y位置下降也就是 Y向上正好反過來
                                //滑鼠給玩家方向
            xRotation = Mathf.Clamp(xRotation, -80f, 80f);//***視野限制比數必需要(((小於攝影機)))的限制
    }

}
