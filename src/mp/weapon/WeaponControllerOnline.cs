/*
 * Runs a player's gun on the owning client: fire-mode switching, semi, full-auto and burst firing
 * through one rate-limited GunFire, aim-down-sights with a camera swap and random spread, timed
 * reloads from a reserve, and hit and kill feedback. GunFire raycasts from shootpoint, sends
 * damage to a living enemy through MoveMentOnline.TakeDamage and keeps that body in temp, which
 * Update watches to score the kill. fireKey and AimDownSide are set to KeyCode.None to block input
 * during bursts and reloads, so ShootMode and Reload both depend on them.
 */
using UnityEngine;
using mp.move;
using mp.hp;
using UnityEngine.AI;
using System;
using Photon.Pun;
using UnityEngine.UI;

namespace mp.weapon
{
    public class WeaponControllerOnline : MonoBehaviourPunCallbacks,IPunObservable
    {
        /// <summary>
        /// The owner writes damage and every other client reads it; nothing else of the gun is
        /// synchronised.
        /// </summary>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {//stream收發資料的管道/info傳送人物件訊息是誰發送的 
            if (stream.IsWriting) //如果是自己的時候
            {
                stream.SendNext(damage);
                return;
            }
            else
            {
                damage = (float)stream.ReceiveNext();
                return;
            }
        }

        public int range = 400;
        public AudioClip weaponsound;

        [Header("Key setting")]
        [SerializeField]
        [Tooltip("reload")]
        public KeyCode reloadInputName;

        public float damage;
        public float currectdamage;
        public Transform shootpoint;
        public Transform shootpointRoot;

        public int bulletmag;         //子彈夾數
        public int bulletleft;       //總子彈數
        /// <summary>
        /// Minimum seconds between shots; ShootMode overwrites it each frame with ShootRate or
        /// TripelShootRate.
        /// </summary>
        public float fireRate = 0.08571429f;       //射擊速度
        public int currentbulletleft;     //剩餘總子彈
        public int MaxMag;             //子彈可疊加數
        public int currentbullects;       //目前子彈夾數
        /// <summary>
        /// Seconds since the last shot; Update stops adding once it reaches fireRate, and GunFire
        /// fires only then.
        /// </summary>
        private float firetimer = 0;

        [Header("audio")]
        public AudioSource audioSource;
        public AudioSource audioSource2;
        
        public AudioClip reload;            //換彈聲
        public AudioClip reloadempty;       //無子彈換彈聲
        public AudioClip hitmark;           //射擊打到時的聲音
        public AudioClip deadSound;         //目標死亡聲音

        [Header("ui settings")]
        public Image crossHairUI;
        public Text AmmoTextUI;

        public bool isfire;
        
        public GameObject canvas;
        public bool hitsound;
        
        public GameObject GunCam;
        public MoveMentOnline move;
        public MoveMentOnline temp;
        public bool isSemiAuto;
        public bool isAuto = false;  
        public KeyCode AimDownSide = KeyCode.Mouse1;
        public KeyCode ChangeFireMode = KeyCode.B;
        public KeyCode fireKey = KeyCode.Mouse0;
        public float ReloadTime;
        public float CurrectReloadTime;
        public Text ShootModeText;
        public bool isReload; 

        public bool isTripel;
        public bool isSmg;
        public bool isRifle;
        public bool isBrustWeapon;
        public bool Hit;
        /// <summary>
        /// Rounds per burst: a burst keeps firing for fireRate times this many seconds.
        /// </summary>
        public int FireTime;
        public float ShootTime;
        public float FireDelay;
        public float AimSpeed;
        public bool  isaim;
        public float ShootRate;
        public float TripelShootRate;
        private bool 有子彈;

        public float hittime;
        public float damageCount;
        public Text Showdamage;
        public bool dead;
        public MainPanelOnline main;
        public bool ishit;

        public bool hit;

        [SerializeField]
        private Animator anim;
        [SerializeField] public Animator anim2;
        [SerializeField] private Transform 槍口特效位置 = null;
        [SerializeField] private LineRenderer 槍特效 = null;  // 線條渲染
        [SerializeField] private Animator 槍特效動畫 = null;  // 特效動畫
        [SerializeField] private GameObject 火花;  //火花
        [SerializeField] private GameObject bullet; //子彈實體化(object)
    
        //武器使用-----------------------------------------------------------------
        private void Start()
        {
            // Reserve starts at MaxMag full magazines: bulletmag 30 and MaxMag 4 give 30 loaded
            // and 120 in reserve, shown as 30/120.
            bulletleft = bulletmag * MaxMag; //設定總子彈數量

            ReloadTime = CurrectReloadTime;  //設定裝彈時間
            
            reloadInputName = KeyCode.R;
            currentbullects = bulletmag;  //設定目前彈夾數
            currentbulletleft = bulletleft; //設定目前有幾個彈夾
            UpdateAmmoUI();
            GunCam.SetActive(false);

            if (isRifle||isSmg)
            {
                isAuto = true;       
            }

            if (isBrustWeapon)
            {
                isTripel = true;
            }
            // Remote copies hide this gun's HUD so only the local player's own is visible.
            if (!photonView.IsMine)
            {    
                ShootModeText.gameObject.SetActive(false);
                crossHairUI.gameObject.SetActive(false);
                AmmoTextUI.gameObject.SetActive(false);
                Showdamage.gameObject.SetActive(false);
            }
        }

        private void Update() 
        {  
            if (bulletleft >= MaxMag * bulletmag)
            {
                bulletleft = MaxMag * bulletmag;
            } //最大子彈數的判斷
            // Copies not owned locally stop here while connected, so input, firing and the kill
            // check below run only for the owner.
            if (!photonView.IsMine && PhotonNetwork.IsConnected) return;
            if (photonView.IsMine)
            {
                有子彈 = currentbullects > 0;     //判斷是否還有子彈
                // An empty magazine stops the shoot animation and drops any burst time left.
                if (currentbullects == 0)
                {
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                    ShootTime = 0; //打完後就清為0
                }

                

                if (firetimer < fireRate)firetimer += Time.deltaTime;
                if (Time.timeScale == 0)
                {
                    isfire = false;
                }
                else
                {
                    isfire = Input.GetKey(KeyCode.Mouse0);
                }

                //射擊速度判斷
                if (move.iswalk == true || move.isSilde == true || move.iscrouch == true )
                {
                    FireDelay=0.1f;
            
                }else if(move.isrun == true)
                {
                    FireDelay=0.2f;
                }
                else{
                    FireDelay=0.0001f;
                }

                
                // Reload runs before ShootMode, so a reload's swap of fireKey to None blocks
                // firing in the same frame.
                Aim(); //瞄準
                Reload(); //換彈
                ShootMode();  //射擊模式
                weaponType();  //武器類型
            }
            // When the last body hit reports death and ishit is still false, the kill is scored
            // once: ishit becomes true, a magazine goes into reserve and the body is retagged
            // dead, so GunFire's enemy tag check skips it.
            if(temp != null)
            {
                if ( temp.isDie && !ishit)
                {
                    DeadSound();

                    main.AddScore(main.ScoreAdd);
                    temp.gameObject.tag = "dead";  
                    Hit = false;    
                    ishit = true;
                    currentbulletleft += bulletmag;
                }
            }
            // Each hit opens a 0.1 second window in which the summed damage is shown; when it
            // closes the sum resets, so rapid hits add up on one number.
            if (Hit)
            {
                hittime -= Time.deltaTime;
                
                Showdamage.enabled = true;
                Showdamage.text = damageCount.ToString();

            }
            else
            {
                Showdamage.enabled = false; 
                damageCount = 0;
            }
            if (hittime <= 0f)
            {
                hittime = 0f;
                Hit = false;
            }
        }

        #region 彈號模式
        /// <summary>
        /// Each press of ChangeFireMode moves one step: rifle auto, semi, burst, back to auto; SMG
        /// auto and semi; burst weapon burst and semi. The else-if chain stops a single press from
        /// passing through every state in one frame.
        /// </summary>
        public void weaponType()
        {
            if (isRifle)
            {
                if (Input.GetKeyDown(ChangeFireMode)&&isAuto==true)
                {
                    isAuto = false;
                    isSemiAuto = true;
                    isTripel = false;
                }
                else if (Input.GetKeyDown(ChangeFireMode)&&isSemiAuto == true)
                {
                    isAuto = false;
                    isSemiAuto = false;
                    isTripel = true;
                }
                else if (Input.GetKeyDown(ChangeFireMode)&&isTripel == true)
                {
                    isAuto = true;
                    isSemiAuto = false;
                    isTripel = false;
                }
            }
            if (isSmg)
            {
                if (Input.GetKeyDown(ChangeFireMode)&&isAuto==true)
                {
                    isAuto = false;
                    isSemiAuto = true;
                }
                else if (Input.GetKeyDown(ChangeFireMode)&&isSemiAuto == true)
                {
                    isAuto = true;
                    isSemiAuto = false;
                }
            }
            if (isBrustWeapon)
            {
                if (Input.GetKeyDown(ChangeFireMode)&&isTripel==true)
                {
                    isSemiAuto = true;
                    isTripel = false;
                }
                else if (Input.GetKeyDown(ChangeFireMode)&&isSemiAuto == true)
                {
                    isSemiAuto = false;
                    isTripel = true;
                }
            }
        }//射擊模式
        #endregion

        #region 射擊模式 半自動、單發、三連發
        /// <summary>
        /// Semi fires on key press, auto while the key is held; both still go through GunFire's
        /// fireRate and ammo check, so holding in auto gives one shot per fireRate seconds.
        /// </summary>
        public void ShootMode()
        {
            if (isSemiAuto)
            {
                fireRate=ShootRate;
                ShootModeText.text = "半自動";
                if (Input.GetKeyDown(fireKey) && 有子彈)
                {
                    anim.SetBool("shoot", true);
                    anim2.SetBool("shoot", true);
                    GunFire(); //開火
                }
                else
                {
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                }
            }

            if (isAuto)
            {
                fireRate=ShootRate;
                ShootModeText.text = "全自動";
                if (Input.GetKey(fireKey) && 有子彈)
                {
                    anim.SetBool("shoot", true);
                    anim2.SetBool("shoot", true);
                    GunFire(); //開火
                }
                else
                {
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                }
            }
            
            if (isTripel)
            {
                fireRate=TripelShootRate;
                ShootModeText.text = "連發";
                if (Input.GetKeyDown(fireKey) && 有子彈)
                {
                    // A press adds fireRate times FireTime seconds of firing: TripelShootRate 0.1
                    // and FireTime 3 give 0.3 seconds, during which GunFire is called each frame
                    // but fires every 0.1 seconds, about three rounds.
                    ShootTime += fireRate * FireTime;
                    
                }
                else
                {
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                }

                if (ShootTime != 0)
                {
                    anim.SetBool("shoot", true);
                    anim2.SetBool("shoot", true);
                    GunFire(); //開火
                    isfire = true;
                    ShootTime -= Time.deltaTime;
                    // With fireKey at None, GetKeyDown is false, so presses during a burst cannot
                    // lengthen it; it returns to Mouse0 once ShootTime runs out.
                    fireKey = KeyCode.None;
                }
                if (ShootTime <= 0)
                {
                    isfire = false;
                    ShootTime = 0f;
                    fireKey = KeyCode.Mouse0;
                }
            }
        }//射擊模式 半自動、單發、三連發
        #endregion

        #region 瞄準時間
        /// <summary>
        /// While the aim key is held AimSpeed counts up; reaching FireDelay switches to the gun
        /// camera, sets MoveSpeed to walkspeed times GunAimSpeed and resets the count, so the
        /// switch repeats each time FireDelay passes while held. Releasing returns to the game
        /// camera at once.
        /// </summary>
        public bool Aim()
        { 
            if (isaim)
            {
                AimSpeed += Time.deltaTime;
            }
            

            if (AimSpeed >= FireDelay)
            {
                isaim = false;
                AimSpeed = 0;
                move.GameCam.SetActive(false);
                GunCam.SetActive(true);
                move.MoveSpeed = move.walkspeed*move.GunAimSpeed;
            }
            if ( Input.GetKey(AimDownSide) || Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                crossHairUI.enabled = false; 
                isaim = true;
                
                // Spread: the shot tilts up to 0.5 degrees when aiming and 4 degrees from the hip,
                // and the root is rolled to a random angle so the tilt points a random way around
                // the barrel, forming a cone.
                shootpoint.localRotation = Quaternion.Euler(UnityEngine.Random.Range(-0.5f, 0.5f), 0, 0);
                shootpointRoot.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f) ,Space.Self);


            }
            else 
            {
                crossHairUI.enabled = true;
                shootpoint.localRotation = Quaternion.Euler(UnityEngine.Random.Range(-4f, 4f), 0, 0);
                shootpointRoot.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f) ,Space.Self);

                move.GameCam.SetActive(true);
                GunCam.SetActive(false);
                AimSpeed = 0;
                isaim = false;
                
            }
            return isaim;
        } 
        #endregion


        /// <summary>
        /// Fires only when firetimer has reached fireRate and a round is loaded. It spawns the
        /// muzzle spark and bullet objects, uses a round, then casts a ray of range units from
        /// shootpoint for the hit.
        /// </summary>
        public void GunFire()
        {
            if (firetimer < fireRate || currentbullects <= 0) return; 
            Instantiate(火花, 槍口特效位置.position, 槍口特效位置.rotation);
            Instantiate(bullet, shootpoint.position, shootpoint.rotation);
            
            currentbullects--;
            UpdateAmmoUI();
            firetimer = 0;

            playfiresound();

                RaycastHit hit;
        Vector3 dir = shootpoint.forward;

        // 向前發射一條「射線」，打到東西 hit 會被定義。射線長度 range
        if (Physics.Raycast(shootpoint.position, dir, out hit, range))//射擊動作/內容(射線/攻擊深度)


        {   //被射到就會記錄hit資料
            // temp is overwritten by each ray that hits something, becoming null when the hit
            // object has no MoveMentOnline, which also turns off the kill check in Update.
            temp = hit.transform.GetComponent<MoveMentOnline>();   //敵人hit到就會有生命值 而穿隔板的話就需透過MoveMent_online取得資料
                //-------------------------------------
                if (temp != null && !temp.isDie && hit.transform.tag == "enemy" )        //確認是否有受到傷害
                {
                    Hit = true;
                    hittime=0.1f;
                    if (!temp.isDie){
                        // TakeDamage on this remote copy sends the value to the target's owner;
                        // the health read here is the last value streamed from that owner.
                        damage=currectdamage;
                        ishit = temp.health > damage; // only the shot that takes its last health earns the kill
                        temp.TakeDamage(damage);
                    }else if(temp.isDie == true){
                        damage = 0;
                    }

                    damageCount += damage;

                    Hitsound();
                    Debug.Log(temp.health);
                }
        }
        }//射擊

        #region 播放被射到的聲音
        public void DeadSound()
        {
            audioSource.PlayOneShot(deadSound);
        }

        public void Hitsound()
        {
            audioSource2.PlayOneShot(hitmark);
        }
        #endregion

        #region 裝彈與播放聲音
        
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so reloading starts on the reload key with a magazine
        /// not full, or with the fire key held on an empty magazine, both needing reserve ammo.
        /// During a reload the fire and aim keys become None and ReloadTime counts down; the
        /// transfer happens on the frame after it reaches zero.
        /// </summary>
        public void Reload()
        {
                if (Input.GetKeyDown(reloadInputName) && currentbullects != bulletmag && currentbulletleft != 0 || Input.GetKey(fireKey) && currentbullects == 0 && currentbulletleft != 0)
                {
                    anim.SetBool("Reload", true);   //裝彈
                    anim2.SetBool("Reload", true);   //裝彈
                    
                    if(ReloadTime!=0 && !isReload)
                    {
                        playreloadempty();
                        isReload = true;
                        AimDownSide = KeyCode.None;
                        
                    }
                }
                if (ReloadTime <= 0)
                {
                    fireKey = KeyCode.Mouse0;
                    //如果子彈時看完的話
                    if (currentbulletleft <= 0)
                    {                   
                    return;
                    }
                    
                    // Loads what is missing or what is left: magazine 30 with 12 loaded and 10 in
                    // reserve ends at 22/0; with 50 in reserve it ends at 30/32.
                    int bulletNeeded = bulletmag - currentbullects; //子彈夾比例
                    int bulletToReload = currentbulletleft >= bulletNeeded ? bulletNeeded : currentbulletleft; //叫出剩餘子彈來裝
                    currentbulletleft -= bulletToReload;        //裝完後剩餘子彈
                    currentbullects += bulletToReload;          //裝完後的彈夾
                    UpdateAmmoUI();

                    isReload = false;
                    ReloadTime = CurrectReloadTime;
                    anim.SetBool("Reload", false);  //結束裝彈
                    anim2.SetBool("Reload", false);  //結束裝彈
                    AimDownSide = KeyCode.Mouse1;

                }
                if (isReload)
                {
                    fireKey = KeyCode.None;
                    ReloadTime -= Time.deltaTime;
                }
        }//換彈
        #endregion

        #region ui設置
        public void UpdateAmmoUI()
        {
            AmmoTextUI.text = currentbullects.ToString() + "/" + currentbulletleft.ToString();
        }
        #endregion

        #region 頁射聲
        public void playfiresound()
        {
            audioSource.PlayOneShot(weaponsound);
        } //開槍聲
        /// <summary>
        /// Plays the reload clip only when the magazine is empty.
        /// </summary>
        public void playreload()
        {
            if (currentbullects <= 0)  //若沒有子彈
            {
                audioSource.PlayOneShot(reload); //播放換彈聲
            }
        } //裝彈聲
        public void playreloadempty()
        {
            audioSource.PlayOneShot(reloadempty); //播放換彈聲
        } //無子彈時的裝彈聲

        #endregion

    }
}
