/*
 * Offline first-person player. Each frame it checks ground contact, eases movement input, picks
 * walk or run speed, and switches one AudioSource between footstep and airborne sounds. TakeDamage
 * lowers health, and health at or below zero ends the game through MainPanel. Start needs an
 * object tagged "ground" to use for the ground check.
 */
using UnityEngine;
using TMPro; //連結文字視窗
using mp.move;
using offline.hp;
using offline.menu;
using offline.move;
using offline.weapon;

public class player : MonoBehaviour
{
    public offline.weapon.weaponcontroller weaponcontroller;//子彈比數
    public float Speed;//玩家速度    
    
    public Vector3 moveDriction;
     public bool isRun;
    public Vector3 velocity;    
    bool Jump;    
    public Transform Groundcheck;
    public LayerMask groundmask;    
    private float groundDistance = 0.4f;
    private bool isground;
    public int range = 400;
    public float runSpeed = 15;
    public float walkSpeed = 10;
    public float jumpforce = 3f;
    public float gravity = -9.81f;
    [SerializeField, Tooltip("Jump")] public string jumpInputName = "Jump";
    [Header("sound setting")]
    [SerializeField] public AudioSource audioSource;
    public AudioClip walksound, runsound, jumpsound;//聲音設定
    [Header("按鍵設定")]

    [SerializeField, Tooltip("sprint")] private KeyCode runInputname;


    public helthbar helthbar;//血量槽    
    public float maxhealth = 100;//血量上限
    public float health;//實際血量
  
   
    public static player instance;
    /// <summary>
    /// Health is not clamped, so it can drop below zero, and the health bar receives that raw
    /// value.
    /// </summary>
    public void TakeDamage(float damage)//受傷函數
    {
        health -= damage;
        helthbar.SetHealth(health);
    }
    private float H, V;
    [SerializeField] private Animator anim;
    void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
        runInputname = KeyCode.LeftShift;//設定預設衝刺鍵

        Groundcheck = GameObject.FindGameObjectWithTag("ground").GetComponent<Transform>();//自生成位置獲得
       
        helthbar.SetMaxHealth(maxhealth);//初始化血量上限
        health = maxhealth;//初建血量
        instance = this;///實體化
    }

   
    void Update()
    {    
        // This check runs on every frame while health stays at or below zero, so IsGameEnd is
        // called repeatedly.
        if (health <= 0)
        {
            MainPanel.instance.IsGameEnd();
        }
        Checkground();
        Move();     
        // A paused game, with timeScale at 0, pauses the sound. Otherwise sound resumes only while
        // the player is airborne or moving.
        if (Time.timeScale == 0)
        {  audioSource.Pause(); }//鎖定聲音           
       else if (!isground || moveDriction.sqrMagnitude > 0.05f)
        { audioSource.UnPause(); }// only what the step and jump sounds keep playing
    }    
    //移動
    public void Move()
    {
        // A Lerp factor of 5·deltaTime eases H toward the raw axis value. At 60 fps, each frame
        // closes about 8% of the gap, since 5/60 ≈ 0.083.
        H = Mathf.Lerp(H,Input.GetAxisRaw("Horziontal"),5f*Time.deltaTime);
        V = Mathf.Lerp(V, Input.GetAxisRaw("Vertical"), 5f * Time.deltaTime);
        isRun = Input.GetKey(runInputname);
        moveDriction = transform.right * H + transform.forward * V;//玩家往正前和正右        
        // Gravity adds to velocity.y only while airborne. Checkground resets it to -2 once the
        // player is back on the ground.
        if (isground == false)
        {
            velocity.y += gravity * Time.deltaTime;//***要先让重力*加速*地面摩擦/性 让物體下降
        }        
        jump();//往上
        if (isRun) { Speed = runSpeed; } else { Speed = walkSpeed; }
        Playfootsound();
        playjumpsound();
    }
    public void Playfootsound()//跑步聲
    {
        // The threshold of 0.05 on the squared length means that movement shorter than about 0.22
        // counts as standing still.
        if(isground && moveDriction.sqrMagnitude > 0.05f)
        {          
            audioSource.clip = isRun ? runsound : walksound;
            if (!audioSource.isPlaying) { audioSource.Play(); }//如果播放聲音
        }
        else
        {
            // A playing jump clip is left alone, so this branch does not cut it off.
            if (audioSource.isPlaying && audioSource.clip != jumpsound) { audioSource.Pause(); }
        }
    }
    public void playjumpsound()//滯空音效
    {
        if (!isground)
        {
            audioSource.clip = jumpsound;
            if(!audioSource.isPlaying)audioSource.Play();
        }
        else
        {
            if (!audioSource.isPlaying) audioSource.Pause();
        }
    }
    //滯空
    public void jump()
    {
        
        Jump = Input.GetButtonDown(jumpInputName);        
    }
   
    //地面判定
    private void Checkground()
    {
        // Tests a sphere of radius 0.4 around Groundcheck, but only against colliders on the
        // layers in groundmask.
        isground = Physics.CheckSphere(Groundcheck.position, groundDistance, groundmask);
        if(isground && velocity.y <= 0)
        {
            // Resets velocity only when it is not rising, so the upward speed at the start of a
            // jump is kept.
            velocity.y = -2f;
        }
    }

}
