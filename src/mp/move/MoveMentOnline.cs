/*
 * Runs a networked first-person player body. On the owning client, playerControl feeds input and
 * calls Move, which picks MoveSpeed, stance and animations; FixedUpdate pushes the Rigidbody
 * through Moveplayer, and Update caps speed, checks the ground and plays footstep and jump audio.
 * Remote copies receive input, look angles and health through Photon serialization and run the
 * same look and speed-cap code. Damage from another client reaches the owner by RPC, and only the
 * owner regenerates health and destroys the object on death.
 */
using UnityEngine;
using mp.hp;
using mp.weapon;
using Photon.Pun;


namespace mp.move
{
    public class MoveMentOnline : MonoBehaviourPunCallbacks,IPunObservable
    {
        //玩家操作
        public KeyCode jumpkey = KeyCode.Space;     //跳躍按鍵
        public KeyCode runkey = KeyCode.LeftShift;   //奔跑按鍵
        public float maxhealth = 100f;  
        /// <summary>
        /// Current speed cap, set to walkspeed in Start and rewritten by Move and
        /// WeaponControllerOnline.Aim; speedContorl trims velocity to it and Moveplayer scales its
        /// push by it.
        /// </summary>
        public float MoveSpeed;       //速度
        public float horzionitalInput;//水平輸入
        public float verricalInput;   //垂直輸入
        public Transform orientation; //人物方向參考物件物件

        /// <summary>
        /// Rebuilt in Moveplayer each physics step, so Move and movesound, which run in Update,
        /// read the direction from the last physics step.
        /// </summary>
        public Vector3 Movedirection;  //移動方向
        public Rigidbody rb;      //剛體
        public float PlayerHight;  //人物高度
        public LayerMask WhatIsGround; //偵測地面
        public bool grounded;      //是否在地面上
        public float groundDrag;   //控制物體在地面上的移動阻力
        public float runspeed;     //奔跑速度
        public float walkspeed;    //走路速度
        public float AirSpeed ; //空中速度
        public float crouchSpeed; //蹲下移動速度
        public float jumpForce;    //跳躍力
        public float jumpCooldown; //跳躍時間
        public float airMultiplayer; //空中移動
        public bool isrun;         //判斷是否奔跑
        public bool readyTojump;   //是否可以跳躍
        public KeyCode crouchkey = KeyCode.Mouse4;  //蹲下鍵
        public KeyCode GetDownKey = KeyCode.Z;  //趴下鍵
        public KeyCode AimDownSide = KeyCode.Mouse1;   //瞄準
        //聲音
        [SerializeField]
        public AudioSource audioSource;
        public AudioClip walksound;   //走路聲音
        public AudioClip jumpsound;   //跳躍聲音
        public AudioClip runsound;    //跑聲音
        
        /// <summary>
        /// Sent from the owner to other copies on each serialization; on the owner only 本尊扣血,
        /// healthGain and death change it after Start, and every copy derives isDie from it.
        /// </summary>
        [PunRPC]
        public float health;
        public healthBarOnline helthbar;
        // -----------------------
        [SerializeField]
        private Transform HorzionRotation = null;   //水平鏡頭
        [SerializeField]
        private Transform VerticalRotation = null;  //垂直鏡頭
        public float mouseX;                               //水平
        public float mouseY;                               //垂直
        public GameObject camera;                      //攝影機
        //------------------------
        public float crouchScale;       //蹲下時大小
        public float standScale;               //人的初始大小
        public float MaxSlopeAngle;            //最大坡道角度
        public RaycastHit Slopehit ;
        /// <summary>
        /// Set by jump and cleared by resetJump; while set, Moveplayer's slope push and
        /// speedContorl's slope cap are skipped so the slope code does not drag the jump back down.
        /// </summary>
        public bool ExitSlope;
        public SlideOnline slide;
        private float DesireMoveSpeed;
        private float LastDesireMoveSpeed;
        public float SlideSpeed;
        public bool sliding;
        public bool isGetDown;
        public float GetDownSpeed;
        public float GetDownScale;
        public bool iscrouch;   //判斷是否在蹲下狀態
        public bool isSilde;    //判斷是否在滑鏟狀態
        
        public int TeamNum;
        public bool isKill; 
        
        public GameObject GameCam;
        public int AimSens;     //瞄準時面置
        
        public bool isDie;
        public float DieCount;
        
        public WeaponControllerOnline weapon;
        public float GunAimSpeed;

        [SerializeField]
        private Animator anim;
        public bool ishit;
        public bool iswalk;
        public bool isjump;
        public float gravity;//重力

        public float AddhealthTime;
        public float hpless;
        public float targetDamage;
        public bool ishealth;
        public bool hitSelf;
        public bool hitByTarget;
        public MainPanelOnline mainpanel;
        public playerControl Control;
        /// <summary>
        /// Photon calls this on the owner to write and on every other client to read. The reads
        /// must keep the same order and types as the writes; a mismatch puts values in the wrong
        /// fields or makes a cast throw.
        /// </summary>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {//stream收發資料的管道/info傳送人物件訊息是誰發送的 
            if (stream.IsWriting) //如果是自己的時候
            {
                stream.SendNext(horzionitalInput);
                stream.SendNext(verricalInput);
                stream.SendNext(mouseX);
                stream.SendNext(mouseY);
                stream.SendNext(health);
                stream.SendNext(hpless);
                stream.SendNext(hitByTarget);
                stream.SendNext(isDie);
                return;
            }
            else
            {
                horzionitalInput = (float)stream.ReceiveNext();
                verricalInput = (float)stream.ReceiveNext();
                mouseX = (float)stream.ReceiveNext();
                mouseY = (float)stream.ReceiveNext();
                health = (float)stream.ReceiveNext();
                hpless = (float)stream.ReceiveNext();
                hitByTarget = (bool)stream.ReceiveNext();
                isDie = (bool)stream.ReceiveNext();
                return;
            }
        }//用來回傳角色資訊

        /// <summary>
        /// Called by a shooter on its local copy of the target. A copy this client does not own
        /// forwards the damage as an RPC sent only to the owner, whose copy applies it and streams
        /// the new health back out; on an owned copy the call does nothing.
        /// </summary>
        public void TakeDamage(float damage)
        {
            if (!photonView.IsMine)
            {
                photonView.RPC("本尊扣血", photonView.Owner, damage);
            }       
        }//收傷害

        [PunRPC]
        public void 本尊扣血(float damage)
        {
            // Ignores NaN, infinite and negative damage, which would otherwise make health NaN or
            // raise it.
            if (float.IsNaN(damage) || float.IsInfinity(damage) || damage < 0f)
            {
                return;
            }
            hitByTarget = true;
            // Health can drop below zero here and death clamps it later; each hit also restarts
            // the 2.5 second wait and stops any regeneration in progress.
            health -= damage;
            hpless = damage;
            helthbar.SetHealth(health);
            hitSelf = true;
            ishealth =false;
            AddhealthTime = 2.5f;
        }

        private float 調整位置時間=0;
        private void Awake()
        {
            // Only the owning client registers this body with GameManger; Start disables Control
            // on every copy.
            if (photonView.IsMine)
            {
                Control.enabled = false; //控制關閉
                GameManger.instance.move = GetComponent<MoveMentOnline>(); //為了告訴遊戲裡面有誰 死亡的時候可以進行人名的名單調換
            }
        }

        private void Start()
        {
            
            Control.enabled = false;     //控制關
            調整位置時間 = Time.time + 1; //初始生時間需要 一秒
            Cursor.lockState = CursorLockMode.Locked;  //鎖住滑鼠移動

            rb = GetComponent<Rigidbody>();           //取得剛體
            rb.freezeRotation = true;                //取得剛體鎖定鏡頭
            audioSource = GetComponent<AudioSource>(); //取得音源
            health=maxhealth;   //遊戲設定為生命值
            helthbar.SetMaxHealth(maxhealth);  //生命條同步

            
            standScale = transform.localScale.y;  //取得人物大小
            MoveSpeed = walkspeed; 
            if (photonView.IsMine) GameManger.instance.playerid = photonView.ViewID;
            isDie = false;  //可以復活

            // Remote copies get the enemy tag, which WeaponControllerOnline.GunFire requires
            // before dealing damage, unless the match has ended; their health bar and camera are
            // turned off so only the local player's are shown.
            if (!photonView.IsMine)
            {
                if (GameManger.instance.isend == false)
                {
                    this.gameObject.tag = "enemy";
                }         
                helthbar.gameObject.SetActive(false);
                camera.active = false;
            }
            // For example ViewID 1001 gives 1 and team 1, 2003 gives 2 and team 2, 3001 gives 3
            // and team 1.
            if(photonView.ViewID / 1000 % 2 == 1) // by the owner's actor number, the same on every client
            {
                TeamNum = 1;
            }
            else {TeamNum = 2;}

        }

        
        private void Update()
        {
            speedContorl(); //最大速度限制 跑/走/蹲/靜
            movesound();    //走路聲音
            playjumpsound(); //跳躍聲音
            MouseControl(); //滑鼠控制

            // Ground check: a ray straight down against WhatIsGround, half the height plus 0.2
            // long, so with PlayerHight 2 it reaches 1.2 below the centre. Drag applies only on
            // the ground, so momentum carries in the air.
            grounded = Physics.Raycast(transform.position, Vector3.down, PlayerHight * 0.5f + 0.2f, WhatIsGround);
            if (grounded)
            {
                isjump = false;
                rb.drag = groundDrag; //控制地面阻力

            }
            else
            {
                rb.drag = 0;   //解決地面阻力 因為若回覆原始數值人物會卡住
            }

            if (health <= 0)
            {
                isDie = true;
            }
            else
            {
                isDie = false;  //解決死亡後還是會顯示死亡
            }
            if (photonView.IsMine)
            {
                if (hitByTarget)
                {
                    hpless = targetDamage;
                }
                else
                {
                    hpless = 0;
                    hitByTarget = false;
                }
                
                healthGain();
                death();
            }
        }

        #region 回血
        /// <summary>
        /// Runs on the owner only. While hitSelf is set the 2.5 second countdown runs; once it
        /// passes zero, health rises by 0.5 every frame, not every second, until it reaches
        /// maxhealth. At 60 frames a second a player at 40 of 100 is full after 120 frames, about
        /// two seconds.
        /// </summary>
        public void healthGain()
        {
            if (hitSelf)
            {
                AddhealthTime -= Time.deltaTime;
            }
            if (AddhealthTime < 0)
            {
                hitSelf = false;
                AddhealthTime = 0;
                ishealth = true;
            }
            if (ishealth)
            {
                health += 0.5f;  //遊戲物件回血
                helthbar.SetHealth(health);

            }
            if (health >= maxhealth)
            {
                health = maxhealth;  //當生命大於等於為物件生命時 結束回血
                ishealth = false;
            }
        }//被擊中後回血
        #endregion


        public void FixedUpdate() //固定更新
        {
            Moveplayer(); //人物角色移動
        } 

        #region 人物移動
        /// <summary>
        /// Called each frame by playerControl on the owner. It turns stance keys and the current
        /// Movedirection into MoveSpeed, the isrun, iswalk and iscrouch flags and animation
        /// booleans on both the body and weapon animators. Later blocks overwrite earlier ones
        /// within a frame, so the sliding and key-press blocks win over the idle and walk blocks.
        /// </summary>
        public void Move()
        { 
            //按鍵w結束跑步動畫
            if (verricalInput != 1)
            {
                // Running needs vertical input of exactly 1; backing up, strafing only or
                // releasing forward drops to walk speed.
                anim.SetBool("run", false);
                weapon.anim2.SetBool("run", false);
                MoveSpeed = walkspeed;
                isrun = false;
            }

            //角色靜止時動畫為站立 滑鼠瞄準則站起拿槍
            if (Movedirection.sqrMagnitude == 0f)  
            {
                anim.SetBool("run", false);
                weapon.anim2.SetBool("run", false);
                anim.SetBool("walk", false);
                weapon.anim2.SetBool("walk", false);


                

                isrun = false;
                iswalk = false;
                if (iscrouch == true){
                    MoveSpeed = crouchSpeed;
                }else if(isGetDown == true){
                    MoveSpeed = GetDownSpeed ;
                }else{
                    MoveSpeed = walkspeed;
                } 
            }//若角色沒有移動 則 站立

            if (Movedirection.sqrMagnitude != 0f)
            {
                if (Input.GetKey(weapon.AimDownSide))
                {
                    weapon.anim2.SetBool("walk", false);
                    weapon.anim2.SetBool("run", false);
                }     
                else if(!grounded)
                {
                    anim.SetBool("walk", false);
                    anim.SetBool("run", false);
                    weapon.anim2.SetBool("walk", false);
                    weapon.anim2.SetBool("run", false);
                }
                else if (iscrouch == true) //如果角色是 蹲下 移動速度為蹲下速度
                {
                    MoveSpeed = crouchSpeed;
                }else if (isrun == true)  //如果角色是 按住跑步鍵是跑步狀態 移動速度為跑速
                {
                    iswalk = false;
                    weapon.anim2.SetBool("run", true);
                    anim.SetBool("run", true); //奔跑動畫為true
                    MoveSpeed = runspeed;
                }
                else 
                {
                    anim.SetBool("walk", true);
                    weapon.anim2.SetBool("walk", true);
                    anim.SetBool("run", false);
                    weapon.anim2.SetBool("run", false);
                    MoveSpeed = walkspeed;
                    iswalk = true;
                }//如果角色不是在以上任意狀態 則移動速度為走路
            }
            if (sliding == true)
            {
                // On a slope while moving down or level (vertical speed under 0.1) the slide uses
                // SlideSpeed; elsewhere it falls back to run speed.
                if (onSlope() && rb.velocity.y < 0.1f)  
                {
                    MoveSpeed = SlideSpeed;
                }else 
                {
                    MoveSpeed = runspeed;
                }
            }//判斷滑行

            if (Input.GetKey(weapon.AimDownSide))
            {
                weapon.anim2.SetBool("run", false);
            }
            // Running is a toggle on key press, allowed only when not crouched, isGetDown is false
            // and forward input is exactly 1; the next branch turns it off on a second press.
            if (Input.GetKeyDown(runkey) && isrun == false && iscrouch == false && isGetDown == false && verricalInput == 1f )
            {
                weapon.anim2.SetBool("run", true);
                anim.SetBool("run", true); //奔跑動畫為true
                MoveSpeed = runspeed;
                isrun = true;
            }//按住左shift會開始跑步
            else if (Input.GetKeyDown(runkey) && isrun == true)
            {
                anim.SetBool("run", false); //結束奔跑
                weapon.anim2.SetBool("run", false);
                MoveSpeed = walkspeed;
                isrun = false;
            }//再按一次左shift結束跑步

            //移動按下跳躍按鍵後會呼叫跳躍命令jump。跳躍只執行一次。輸出時間歸零。
            if (Input.GetKeyDown(jumpkey)&& readyTojump && grounded ) 
            {
                // A jump restores standing scale, clears readyTojump until Invoke calls resetJump
                // after jumpCooldown seconds, and cancels any slide. Invoke finds resetJump by its
                // name string, so renaming that method stops jumps resetting without a compile
                // error.
                transform.localScale = new Vector3(transform.localScale.x, standScale, transform.localScale.z);
                    readyTojump = false;
                    jump();

                    Invoke("resetJump", jumpCooldown);
                    slide.StopSlide();
                    anim.SetBool("crouch", false); //結束蹲下動畫
            }//按空白會開始跳躍

            if (Input.GetKeyDown(crouchkey) && iscrouch == false && isrun == false)
            {
                rb.AddForce(Vector3.down*0.5f,ForceMode.Force);
                    MoveSpeed = crouchSpeed;
                    iscrouch = true;
                    isGetDown = false;
                    isrun = false;
                    anim.SetBool("crouch", true); //開始蹲下動畫
            }//按蹲下鍵會開始蹲下
            else if (Input.GetKeyDown(crouchkey) && iscrouch == true && isrun == false)
            {
                    MoveSpeed = walkspeed;
                    iscrouch = false;
                    anim.SetBool("crouch", false); //結束蹲下動畫
            }//再按一次蹲下鍵結束蹲下

            // Slides toggle only while isrun is true; when not running the same key toggles crouch
            // above. StopSlide also clears isSilde, so a jump ends the slide too.
            if (Input.GetKeyDown(crouchkey) && isSilde == false && isrun == true)
            {
                slide.StartSlide();
                isSilde = true;
            }//奔跑時按蹲下鍵會開始滑行
            else if (Input.GetKeyDown(crouchkey) && isSilde == true && isrun == true)
            {
                slide.StopSlide();
                isSilde = false;
            }//再按一次蹲下鍵結束滑行
        }//移動
        #endregion

        #region 音效設置
        /// <summary>
        /// Footsteps play only on the ground with sqrMagnitude above 0.5; full input on one axis
        /// gives 1, diagonal gives 2. A MoveSpeed above 10 picks the run clip. Stopping pauses the
        /// clip unless it is the jump clip, so a jump sound is not cut off.
        /// </summary>
        public void movesound()
        {
            if (grounded && Movedirection.sqrMagnitude > 0.5f)  //大於0.5就是在移動
            {
                audioSource.clip = MoveSpeed > 10 ? runsound : walksound;

                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                if (audioSource.isPlaying && audioSource.clip != jumpsound)
                {
                    audioSource.Pause();
                }
            }
        }//走路與跑路聲音播放
        public void playjumpsound()
        {
            if (!grounded & !readyTojump)
            {
                audioSource.clip = jumpsound;

                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                if (!audioSource.isPlaying)
                {
                        audioSource.Pause();
                }
            }


        }//跳躍 播放跳躍聲音
        #endregion

        #region 移動功能
        /// <summary>
        /// On a walkable slope it pushes along the surface at 20 times MoveSpeed, adding 80
        /// downward while rising to keep the body on the surface; this uses the previous step's
        /// Movedirection, since it is rebuilt afterwards. It then pushes along Movedirection at 10
        /// times MoveSpeed, scaled by airMultiplayer plus the gravity force when airborne.
        /// </summary>
        private void Moveplayer()  //人物角色移動功能
        {
            if (onSlope() && !ExitSlope)
            {
                rb.AddForce(GetSlopeMoveDirection(Movedirection) * MoveSpeed * 20f, ForceMode.Force);

                if (rb.velocity.y > 0)  //速度數值修正 避免向上跑不過去
                {
                    rb.AddForce(Vector3.down * 80f,ForceMode.Force);    
                }
            } //坡道速度


            //根據方向物件決定水平方向 結果存在WASD
            Movedirection = orientation.forward * verricalInput + orientation.right * horzionitalInput;
            if (grounded)
            {
                rb.AddForce(Movedirection.normalized * MoveSpeed *10 ,ForceMode.Force);
                //在地面取得剛體的力量(方向*力量) AddForce是Newton
            }//在地面移動
            else if (!grounded)
            {
                rb.AddForce(Movedirection.normalized * MoveSpeed * 10f*airMultiplayer,ForceMode.Force);//空中移動
                rb.AddForce(Vector3.down*gravity, ForceMode.Force); 
            }//在空中移動

                rb.useGravity = !onSlope();//坡道摩擦力
        }
        /// <summary>
        /// Trims horizontal speed to MoveSpeed while keeping vertical speed: velocity (6, y, 8)
        /// with MoveSpeed 5 becomes (3, y, 4). On a slope the full 3D speed is capped too, so
        /// moving along the ramp cannot exceed it.
        /// </summary>
        public void speedContorl()
        { //控制移動速度避免射線力量影響過大
            Vector3 speed = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            //移動速度給予移動方向的速度
            if (speed.magnitude > MoveSpeed)
            {
                Vector3 Newspeed = speed.normalized * MoveSpeed;
                rb.velocity = new Vector3(Newspeed.x, rb.velocity.y, Newspeed.z);
            }
            if (onSlope() && !ExitSlope)
            {
                if (rb.velocity.magnitude > MoveSpeed)
                {
                    rb.velocity = rb.velocity.normalized * MoveSpeed;
                }
            }//坡道速度控制
        }//移動功能
        #endregion

        #region 跳躍
        /// <summary>
        /// Zeroing vertical velocity first gives every jump the same height whether the body was
        /// rising or falling.
        /// </summary>
        public void jump()
        {
            rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);  //轉向計算避免因為不同方向影響跳躍力道 
            ExitSlope = true;
        }//跳躍
        public void resetJump()
        {
            readyTojump = true;
            ExitSlope = false;
        }//重置跳躍
        #endregion
        /// <summary>
        /// Runs on every copy, so remote bodies turn with the streamed mouseX and mouseY. Pitch is
        /// negated because a positive X rotation in Unity tilts forward downward, so positive
        /// mouseY looks up.
        /// </summary>
        public void MouseControl()//滑鼠控制
        {
            HorzionRotation.localEulerAngles = new Vector3(0,mouseX,0);
            VerticalRotation.localEulerAngles = new Vector3(mouseY * -1,0,0);
        }


        private float 上次瞬間移動時間=-1000;
        /// <summary>
        /// Runs on the owner from Update. While health is at or below zero it clamps health, zeroes
        /// the weapon's synced damage, clears hitByTarget, calls GameManger.instance.Reborn and
        /// adds frame time to deadtime; at 0.1 seconds the networked object is destroyed on every
        /// client. At 60 frames a second that is about six frames, each calling Reborn.
        /// </summary>
        [PunRPC]
        public void death()
        {
            if (health <= 0)
            {
                hitByTarget = false;
                weapon.damage = 0;
                health = 0;
                deadtime += Time.deltaTime; 
                GameManger.instance.Reborn();
                
            }
            if (deadtime >= 0.1f)
            {
                PhotonNetwork.Destroy(this.gameObject);
                deadtime = 0;
            }
        }
        public float deadtime ;

        /// <summary>
        /// Casts half the height plus 0.3 without a layer mask and stores the hit in Slopehit,
        /// which GetSlopeMoveDirection reads, so this must run first. Flat ground and slopes at or
        /// above MaxSlopeAngle give false: with MaxSlopeAngle 40 a 25 degree ramp counts and a 45
        /// degree one does not.
        /// </summary>
        public bool onSlope()
        {
            if (Physics.Raycast(transform.position, Vector3.down, out Slopehit, PlayerHight * 0.5f + 0.3f))
            {
                float angle = Vector3.Angle(Vector3.up, Slopehit.normal);
                return angle < MaxSlopeAngle && angle != 0;
            }
            return false;
        }//坡道速度
        public Vector3 GetSlopeMoveDirection(Vector3 Direction)
        {
            return Vector3.ProjectOnPlane(Direction,Slopehit.normal).normalized;
        }
    }
}
