/*
 * Only locks the cursor when it starts. Update does nothing, and the rotation and mouse fields go
 * unused here.
 */
using UnityEngine;
using Photon.Pun;

public class mouselook : MonoBehaviourPunCallbacks
{
    public Transform playerbody;
    public Transform xRotation;
    private float mouseX;
    private float mouseY;
            
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;//讓滑鼠不跑出螢幕外       
    }
    private void Update()
    {
      
    }
}
