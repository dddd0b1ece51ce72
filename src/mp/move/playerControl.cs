/*
 * Reads the owner's keyboard and mouse into MoveMentOnline each frame and runs its Move and
 * MouseControl; on a copy not owned locally it disables itself, so remote bodies move only from
 * streamed values.
 */
using UnityEngine;
using Photon.Pun;



namespace mp.move
{
    public class playerControl : MonoBehaviourPunCallbacks
    {
        public int MouseSens;    //角色視線
        public KeyCode AimDownSide = KeyCode.Mouse1;
        public float mouseX;    
        public float mouseY;
        [SerializeField]
        private MoveMentOnline player;
        public int ADSSens;
        
        public int Sens;
        
        private void Update()
        {
            player.rb.freezeRotation = true;


            if (!photonView.IsMine){
                this.enabled = false;return;
            }
            
           
            
            //移動方向計算
            float z = Input.GetAxisRaw("Vertical");  //垂直方向
            float x = Input.GetAxisRaw("Horziontal");//水平方向

            
            // A Lerp factor of 1 returns the target exactly, so input is copied straight across.
            player.verricalInput = Mathf.Lerp(player.verricalInput,z,1);
            player.horzionitalInput = Mathf.Lerp(player.horzionitalInput,x,1);

            player.Move();  //移動功能
            player.MouseControl();
            
            //角度取得
            player.mouseY = Mathf.Clamp(player.mouseY,-70f,70f);
            player.mouseX = player.mouseX +  Input.GetAxis("Mouse X") * Sens;
            player.mouseY = player.mouseY + Input.GetAxis("Mouse Y") * Sens;  //滑鼠的角速度
            if (Input.GetKey(AimDownSide))
            {
                Sens = ADSSens;
            }
            else
            {
                Sens = MouseSens;
            }
            
        }
        
        
        
        
    }
}
