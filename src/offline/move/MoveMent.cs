/*
 * Drives a first-person rigidbody player. Update checks the ground with a raycast, picks MoveSpeed
 * and animation states from the keys, caps velocity, turns the camera and regenerates health.
 * FixedUpdate applies forces along Movedirection. The Slide component shares state with this
 * class: Move starts and stops slides, and Slide writes isSilde back. Move sets run and walk flags
 * on its own animator and on the weapon's anim2. TakeDamage lowers health, and healthGain refills
 * it after a delay. The walk, run and jump clips share one audio source.
 */
using offline.hp;
using offline.weapon;
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;
using Photon.Realtime;


namespace offline.move
{
    public class MoveMent : MonoBehaviourPunCallbacks
    {
        /// <summary>
        /// The current speed cap and force scale; Move rewrites it each frame from the walk, run,
        /// crouch or slide state, and speedContorl and Moveplayer read it.
        /// </summary>
        public float MoveSpeed;           //目前移動速度
        public float runspeed = 20f;      //跑步速度
        public Transform orientation;    
        public Transform orientationSlide;
        public float horzionitalInput;    
        public float verricalInput;
        /// <summary>
        /// Written in FixedUpdate, so Move in Update reads the value from the last physics step,
        /// and animation flags can trail input by up to one step.
        /// </summary>
        public Vector3 Movedirection;
        public Rigidbody rb;
        /// <summary>
        /// Half of it plus a margin gives the length of the ground and slope rays.
        /// </summary>
        public float PlayerHight;
        public LayerMask WhatIsGround;
        public bool grounded;
        public float groundDrag;
        public float crouchSpeed;
        public float walkspeed;
        public float slidespeed;
        public float jumpForce;
        public float jumpCooldown;
        public float airMultiplayer;
        public KeyCode jumpkey = KeyCode.Space;
        public KeyCode crouchkey = KeyCode.Mouse4;
        public KeyCode GetDownKey = KeyCode.Z;
        public KeyCode runkey = KeyCode.LeftShift;
        public KeyCode AimDownSide = KeyCode.Mouse1;
        public bool isjump;
        public bool isrun;
        public bool readyTojump;
        [SerializeField] public AudioSource audioSource;
        public AudioClip walksound;
        public AudioClip runsound;
        public AudioClip jumpsound;
        public helthbar helthbar;
        public float maxhealth = 100f;
        public float health;
        public float MaxSlopeAngle;
        /// <summary>
        /// Filled by onSlope; GetSlopeMoveDirection uses whatever hit the last onSlope call stored.
        /// </summary>
        public RaycastHit Slopehit;
        /// <summary>
        /// True from a jump until resetJump, so slope forces and slope speed caps are skipped while
        /// the player leaves the ground.
        /// </summary>
        public bool ExitSlope;
        public float MaxSlidetime;
        public int mouseSenstivity;
        public Slide slide;
        public float SlideSpeed;
        public bool sliding;
        public bool iscrouch;
        public bool isSilde;
        public float AirSpeed;
        public GameObject GameCam;
        public Transform playerbody;
        public Transform xRotation;
        public MoveMent player;
        /// <summary>
        /// Last state passed to changeAnim, used to skip repeated cross-fades.
        /// </summary>
        public string currect = "";
        public float mouseX;
        public float mouseY;
        public int ADSSens;
        public int Sens;
        public weaponcontroller weapon;
        public float GunAimSpeed; //瞄準時的移動速度
        public bool iswalk;
        [SerializeField]
        //方便用animatorcontroller來做動畫
        private Animator anim;
        /// <summary>
        /// Seconds left before regeneration starts; TakeDamage sets it to 2.5 and healthGain counts
        /// it down.
        /// </summary>
        public float AddhealthTime;
        public bool ishealth;
        public bool hitSelf;
        public bool ishit;
        private float y;
        public float hitdamage;
        public float gravity;

        /// <summary>
        /// Each hit restarts the 2.5 second delay and stops any regeneration in progress; health
        /// may drop below zero, which Update and MainPanel both treat as death.
        /// </summary>
        public void TakeDamage(float damage)
        {
            health -= damage;
            helthbar.SetHealth(health);

            AddhealthTime = 2.5f;
            hitSelf = true;
            ishealth = false;
        }

        // Start is called before the first frame update
        private void Start()
        {
            // These lookups on the same object replace anything assigned in the Inspector.
            audioSource = GetComponent<AudioSource>(); //音樂元件
            rb = GetComponent<Rigidbody>();//獲取元件
            // Frozen rotation keeps forces and collisions from tipping the body; turning happens
            // only through MouseControl's transforms.
            rb.freezeRotation = true;//鎖住角色的旋轉
            // The bar's range is set before health is filled, so the slider starts full.
            helthbar.SetMaxHealth(maxhealth);
            health = maxhealth;
            MoveSpeed = walkspeed;
            readyTojump = true;//可以跳

            Cursor.lockState = CursorLockMode.Locked;//將滑鼠鎖在螢幕上
        }


        /// <summary>
        /// Cross-fades only when the requested state differs from the last one, so calling it every
        /// frame does not restart the fade.
        /// </summary>
        void changeAnim(string animation, float cross = 0.2f)
        {
            if (currect != animation)
            {
                currect = animation;
                anim.CrossFade(animation, cross);
            }
        }

        private void Update()
        {
            if (health <= 0)
            {
                Time.timeScale = 0;
            }

            //Check grounded
            grounded = Physics.Raycast(transform.position, Vector3.down, PlayerHight * 0.5f + .2f, WhatIsGround);
            //(raycast)玩家位置,朝向,距離,Ground層
            if (grounded)
            {
                // Drag applies only on the ground, so walking stops quickly but momentum carries
                // through the air.
                rb.drag = groundDrag; //抗阻
                isjump = false;
            }
            else
            {
                rb.drag = 0;
            }

            //暫停的音樂
            if (Time.timeScale == 0)
            {
                // With time frozen the shared source is paused; it is unpaused once time runs
                // again.
                audioSource.Pause();
            }
            else
            {
                audioSource.UnPause();
            }

            //player move
            Move();

            //speed contorl
            speedContorl();

            //滑鼠控制
            MouseControl();

            //health gain
            healthGain();

            //move sound
            movesound();

            playjumpsound();

        }

        /// <summary>
        /// Once the delay ends, adds 0.5 each frame until health reaches maxhealth, which also
        /// clamps any overshoot; e.g. 200 frames refill 100 health.
        /// </summary>
        public void healthGain()
        {
            if (hitSelf)
            {
                AddhealthTime -= Time.deltaTime;
            }

            // The timer is zeroed once it passes zero, so this switch to regeneration fires only
            // once.
            if (AddhealthTime < 0)
            {
                hitSelf = false;
                AddhealthTime = 0;
                ishealth = true;
            }

            if (ishealth)
            {
                health += 0.5f;
                helthbar.SetHealth(health);
            }

            if (health >= maxhealth)
            {
                health = maxhealth;
                ishealth = false;
            }
        }

        /// <summary>
        /// Same leave-then-disconnect chain as MainPanel, ending at scene 0.
        /// </summary>
        public override void OnLeftRoom()
        {
            PhotonNetwork.Disconnect();
        }

        public override void OnDisconnected(DisconnectCause cause)
        {
            // 回到登入畫面
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// Forces are applied only in physics steps; input handling and speed choice stay in
        /// Update.
        /// </summary>
        public void FixedUpdate()
        {
            Moveplayer();
        }

        /// <summary>
        /// Later blocks override earlier ones: slide speed beats walk or run, and this frame's key
        /// presses are applied last.
        /// </summary>
        public void Move()
        {
            //返回1,-1,0. 左右方向鍵按下3個時間為 1 -1 0

            if (verricalInput != 1f)
            {
                // Running lasts only while forward is held; this uses last frame's vertical input,
                // which is read just below.
                anim.SetBool("run", false);
                weapon.anim2.SetBool("run", false);
                MoveSpeed = walkspeed;
                isrun = false;
            }

            // Slide reads the same axis name, so the two must change together.
            horzionitalInput = Input.GetAxisRaw("Horziontal");
            verricalInput = Input.GetAxisRaw("Vertical");

            // Standing still clears walk and run and picks the crouch or walk speed.
            if (Movedirection.sqrMagnitude == 0f)
            {
                anim.SetBool("run", false);
                weapon.anim2.SetBool("run", false);
                anim.SetBool("walk", false);
                weapon.anim2.SetBool("walk", false);
                isrun = false;
                iswalk = false;
                if (iscrouch)
                {
                    MoveSpeed = crouchSpeed;
                }
                else
                {
                    MoveSpeed = walkspeed;
                }
            }

            if (Movedirection.sqrMagnitude != 0f)
            {
                // Aiming, by key or JoystickButton4, keeps the weapon out of its walk and run
                // poses but leaves body animation and speed unchanged.
                if (Input.GetKey(weapon.AimDownSide) || Input.GetKey(KeyCode.JoystickButton4))
                {
                    weapon.anim2.SetBool("walk", false);
                    weapon.anim2.SetBool("run", false);

                }
                else if (!grounded)//空中
                {
                    anim.SetBool("walk", false);
                    anim.SetBool("run", false);
                    weapon.anim2.SetBool("walk", false);
                    weapon.anim2.SetBool("run", false);
                }
                else if (iscrouch)
                {
                    MoveSpeed = crouchSpeed;
                }

                else if (isrun)
                {
                    iswalk = false;
                    weapon.anim2.SetBool("run", true);
                    anim.SetBool("run", true);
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
                }

            }

            // While sliding, SlideSpeed applies only on a slope when not rising; otherwise run
            // speed applies.
            if (sliding)
            {
                if (onSlope() && rb.velocity.y < 0.1f)
                {
                    MoveSpeed = SlideSpeed;
                }
                else
                {
                    MoveSpeed = runspeed;
                }
            }

            // Running toggles on only when moving straight forward and not crouched; the same key
            // turns it off.
            if (Input.GetKeyDown(runkey) && !isrun && !iscrouch && verricalInput == 1f)
            {
                MoveSpeed = runspeed;
                isrun = true;

            }
            else if (Input.GetKeyDown(runkey) && isrun)
            {
                MoveSpeed = walkspeed;
                isrun = false;
            }

            // A jump needs ground and the cooldown flag, cancels any slide and the crouch pose,
            // and resetJump rearms it after jumpCooldown seconds.
            if (Input.GetKeyDown(jumpkey) && readyTojump && grounded)
            {
                isjump = true;
                readyTojump = false;

                jump();
                Invoke(nameof(resetJump), jumpCooldown);
                slide.StopSlide();
                anim.SetBool("crouch", false);


            }

            // Crouching toggles only when not running; while running, the same key starts or stops
            // a slide below.
            if (Input.GetKeyDown(crouchkey) && !iscrouch && !isrun)
            {
                MoveSpeed = crouchSpeed;
                iscrouch = true;
                anim.SetBool("crouch", true);

            }
            else if (Input.GetKeyDown(crouchkey) && iscrouch && !isrun)
            {
                MoveSpeed = walkspeed;
                iscrouch = false;

                anim.SetBool("crouch", false);
            }

            // On the ground while running, the crouch key toggles a slide; Slide.StopSlide also
            // clears isSilde when the slide ends by itself.
            if (grounded && Input.GetKeyDown(crouchkey) && !isSilde && isrun)
            {
                slide.StartSlide();
                isSilde = true;
            }
            else if (grounded && Input.GetKeyDown(crouchkey) && isSilde && isrun)
            {
                slide.StopSlide();
                isSilde = false;
            }
        }

        //將力量隨上面的力度加在剛體上
        private void Moveplayer()
        {
            //slide moving
            if (onSlope() && !ExitSlope)
            {
                // On a walkable slope the force follows the surface at twice the flat multiplier,
                // using Movedirection from the previous step.
                rb.AddForce(GetSlopeMoveDirection(Movedirection) * MoveSpeed * 20f, ForceMode.Force);
                if (rb.velocity.y > 0)
                {
                    rb.AddForce(Vector3.down * 80f, ForceMode.Force); //防止滑倒
                }
            }

            //calculate movedirection
            Movedirection = orientation.forward * verricalInput + orientation.right * horzionitalInput;

            //grounded movement
            if (grounded)
                rb.AddForce(Movedirection.normalized * MoveSpeed * 10f, ForceMode.Force);
            else if (!grounded)
            {
                // In the air, steering is scaled by airMultiplayer, and extra downward force is
                // added on top of the engine's gravity.
                rb.AddForce(Movedirection.normalized * MoveSpeed * 10f * airMultiplayer, ForceMode.Force);
                rb.AddForce(Vector3.down * gravity, ForceMode.Force); //讓跳更快落下
            }

            //turn off
            rb.useGravity = !onSlope();
        }

        /// <summary>
        /// Caps horizontal speed at MoveSpeed and keeps vertical speed; e.g. a flat velocity of
        /// (6,0,8) has magnitude 10 and becomes (3,0,4) with MoveSpeed 5. On a slope the whole
        /// velocity is capped, so descending cannot exceed it either.
        /// </summary>
        public void speedContorl()
        {
            Vector3 flatVel = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            if (flatVel.magnitude > MoveSpeed)
            {
                Vector3 limitedVel = flatVel.normalized * MoveSpeed;
                rb.velocity = new Vector3(limitedVel.x, rb.velocity.y, limitedVel.z);
            }

            if (onSlope() && !ExitSlope)
            {
                if (rb.velocity.magnitude > MoveSpeed)
                {
                    rb.velocity = rb.velocity.normalized * MoveSpeed;
                }
            }
        }

        public void jump()
        {
            // Vertical speed is zeroed first, so the impulse gives the same upward speed whether
            // the player was rising or falling.
            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);

            rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
            ExitSlope = true; //防止滑倒
        }

        /// <summary>
        /// Called through Invoke after jumpCooldown; rearms jumping and slope handling.
        /// </summary>
        public void resetJump()
        {
            readyTojump = true;
            ExitSlope = false;
        }

        /// <summary>
        /// Above speed 10 the run clip is chosen, otherwise the walk clip; Play is called only when
        /// the source is stopped, so the clip does not restart every frame.
        /// </summary>
        public void movesound()
        {
            if (grounded && Movedirection.sqrMagnitude > 0.5f)
            {
                audioSource.clip = (MoveSpeed > 10f) ? runsound : walksound; //判斷
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                // The jump clip is playjumpsound's to stop.
                if (audioSource.isPlaying && audioSource.clip != jumpsound)
                {
                    audioSource.Pause();
                }
            }
        }

        public void playjumpsound()
        {

            // readyTojump is false only during the jump cooldown, so walking off a ledge alone
            // does not play the jump clip.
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

        }

        /// <summary>
        /// A surface counts as a slope when its normal tilts above zero but under MaxSlopeAngle
        /// degrees, e.g. 30 with a limit of 40; flat ground and steeper walls return false. This
        /// ray is 0.1 longer than the ground check and has no layer mask.
        /// </summary>
        public bool onSlope()
        {
            if (Physics.Raycast(transform.position, Vector3.down, out Slopehit, PlayerHight * 0.5f + 0.3f))
            {
                //如果斜坡往上走（Vector.up）
                float angle = Vector3.Angle(Vector3.up, Slopehit.normal);

                //hit.normal對碰撞表面的斜度
                return angle < MaxSlopeAngle && angle != 0;
            }

            return false;
        }

        /// <summary>
        /// Projects onto the last stored slope plane and normalizes, so the result has length 1, or
        /// 0 when there is no input.
        /// </summary>
        public Vector3 GetSlopeMoveDirection(Vector3 Direction)
        {
            return Vector3.ProjectOnPlane(Direction, Slopehit.normal).normalized;//向量投影
        }

        // What the HUD (IxtaRio Interface) shows of this player.
        public bool IsCrosshairVisible() => weapon.crossHairUI.enabled;
        public bool IsCursorLocked() => Cursor.lockState == CursorLockMode.Locked;
        /// <summary>
        /// Depends on MainPanel.instance, which is set in MainPanel's Awake.
        /// </summary>
        public bool IsTutorialTextVisible() => offline.menu.MainPanel.instance.CrolMenu.activeSelf;

        /// <summary>
        /// Yaw turns the body and inverted pitch turns the xRotation child; the angles are applied
        /// before this frame's mouse delta is added.
        /// </summary>
        public void MouseControl()
        {
            playerbody.localEulerAngles = new Vector3(0f, mouseX, 0f);//y軸左右視角
            xRotation.localEulerAngles = new Vector3(mouseY * -1, 0f, 0f); //x軸上下視角
            mouseY = Mathf.Clamp(mouseY, -70f, 70f);//vector3 float min,float max
                                                    //視角最大角度
            if (mouseSenstivity == 100)
            {
                mouseX += Input.GetAxis("Mouse X") * Sens;//滑鼠移動的方向,slider可改滑鼠速度
                mouseY += Input.GetAxis("Mouse Y") * Sens;
            }
            else
            {
                mouseX += Input.GetAxis("Mouse X") * Sens;
                mouseY += Input.GetAxis("Mouse Y") * Sens;
            }

            // Sensitivity for the next frame switches to ADSSens while the aim key is held.
            if (Input.GetKey(AimDownSide))
            {
                Sens = ADSSens;
            }
            else
            {
                Sens = mouseSenstivity;
            }
        }
    }
}
