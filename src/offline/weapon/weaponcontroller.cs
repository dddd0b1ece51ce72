/*
 * Drives one weapon from raw input each frame. Update refreshes the ammo flag, the fire cooldown
 * and the aim delay, calls Aim, Reload, ShootMode and weaponType in that order, then tracks the
 * hit total shown in Showdamage. ShootMode calls GunFire, which spends a round, casts a ray from
 * shootpoint and applies part- and distance-scaled damage to any leg, arm, head, body, upperbody
 * or traintarget component it finds. The methods coordinate through shared fields rather than
 * parameters: Reload and ShootMode set fireKey and AimDownSide to KeyCode.None to block input,
 * firetimer limits the rate, and the part fields keep the last hit object.
 */
using UnityEngine;
using IxtaRio.LowPolyShooterPack;
using UnityEngine.UI;
using Photon.Pun;

namespace offline.weapon
{
    public class weaponcontroller : MonoBehaviourPunCallbacks
    {
        /// <summary>
        /// Damage of the latest shot, set in GunFire from Currectdamage and the part and distance
        /// multipliers. The ishit checks there compare against it before it is recomputed.
        /// </summary>
        public float damage;
        /// <summary>
        /// Base damage per shot, before the part and distance multipliers are applied.
        /// </summary>
        public float Currectdamage;
        /// <summary>
        /// Maximum raycast distance for a shot.
        /// </summary>
        public int range = 400;
        
        public Transform shootpoint;
        public Transform shootpointRoot;
        /// <summary>
        /// Magazine size. Reload never fills currentbullects past it.
        /// </summary>
        public int bulletmag;
        /// <summary>
        /// Number of reserve magazines. Start sets bulletleft = bulletmag × MaxMag, e.g. 30 × 4 =
        /// 120.
        /// </summary>
        public int MaxMag;
        /// <summary>
        /// Reserve rounds outside the magazine. Reload spends them, and AmmoTextUI shows them after
        /// the slash.
        /// </summary>
        public int currentbulletleft;
        public int bulletleft;
        /// <summary>
        /// Rounds in the magazine. GunFire takes one per shot and refuses to fire at 0.
        /// </summary>
        public int currentbullects;
        /// <summary>
        /// Minimum seconds between shots. ShootMode sets it each frame from ShootRate or
        /// TripelShootRate.
        /// </summary>
        public float fireRate;
        /// <summary>
        /// Seconds since the last shot. Update stops adding once it reaches fireRate, and GunFire
        /// resets it to 0.
        /// </summary>
        float firetimer;

        /// <summary>
        /// Start overwrites reloadInputName with KeyCode.R, so an Inspector value does not reach
        /// play.
        /// </summary>
        [Header("Key setting")]
        [SerializeField]
        [Tooltip("reload")]
        public KeyCode reloadInputName;

        /// <summary>
        /// audioSource plays the fire, reload, death and headshot sounds, while audioSource2 plays
        /// only the hitmark.
        /// </summary>
        [Header("audio")]
        public AudioSource audioSource;
        public AudioSource audioSource2;
        public AudioClip weaponsound;
        public AudioClip headshoot;
        public AudioClip reloadempty;
        public AudioClip hitmark;
        public AudioClip deadSound;

        [Header("ui settings")]
        public Image crossHairUI;
        public Text AmmoTextUI;

        /// <summary>
        /// Aim key. Reload sets it to KeyCode.None during a reload and back to Mouse1 afterwards,
        /// which leaves only Joystick1Button4 to aim meanwhile.
        /// </summary>
        public KeyCode AimDownSide = KeyCode.Mouse1;
        public bool isfire;
        public bool hitsound;
        public bool enemydie;
        public float groundDrag;
        public GameObject GunCam;
        public offline.move.MoveMent move;

        /// <summary>
        /// Fire mode flags. weaponType cycles them with ChangeFireMode, and ShootMode runs a
        /// separate branch for each one that is true.
        /// </summary>
        public KeyCode ChangeFireMode = KeyCode.B;
        public KeyCode fireKey = KeyCode.Mouse0;
        public bool isSemiAuto;
        public bool isAuto;
        /// <summary>
        /// Seconds left in the running reload. It counts down from CurrectReloadTime while isReload
        /// is set.
        /// </summary>
        public float ReloadTime;
        /// <summary>
        /// Seconds left in a semi-auto or burst firing window. GunFire is attempted every frame
        /// while it is nonzero.
        /// </summary>
        public float ShootTime;
        public float CurrectReloadTime;
        public Text ShootModeText;
        public bool isReload;
        public bool isTripel;
        /// <summary>
        /// Shots per burst. A burst opens a window of TripelShootRate × FireTime, e.g. 0.1 × 3 =
        /// 0.3 s, and firetimer lets about three shots through it.
        /// </summary>
        public int FireTime;
        public bool isRifle;
        public bool isSmg;
        public bool isBrustWeapon;
        public bool Hit;
        /// <summary>
        /// Seconds the aim key must be held before GunCam takes over. Update sets it from the
        /// movement state.
        /// </summary>
        public float FireDelay;
        /// <summary>
        /// Aim hold timer, compared against FireDelay. Aim resets it to 0 whenever the aim key is
        /// up.
        /// </summary>
        public float AimSpeed;
        public bool isaim;
        public float ShootRate;
        public float TripelShootRate;
        /// <summary>
        /// Kill latch. Update sets it when a tracked part's enemy has hp at or below 0.
        /// </summary>
        public bool ishit;
        /// <summary>
        /// Remaining time of the hit display. Each hit sets it to 0.1 s.
        /// </summary>
        public float hittime;
        /// <summary>
        /// Rounded damage summed over hits while Hit holds. It is cleared to 0 once Hit is false.
        /// </summary>
        public float damageCount;
        public Text Showdamage;

        [SerializeField]
        public Animator anim;
        [SerializeField]
        public Animator anim2;
        [SerializeField]
        private Transform 槍口特效位置;

        [SerializeField]
        private LineRenderer 槍特效;

        [SerializeField]
        private Animator 槍特效動畫;

        [SerializeField]
        private GameObject 火花;

        [SerializeField]
        private GameObject bullet;
        public bool miss;
        public float misstime;
        /// <summary>
        /// True when the magazine holds a round. It is refreshed at the top of Update, so it lags
        /// behind a shot that empties the magazine later in the same frame.
        /// </summary>
        bool 有子彈;

        /// <summary>
        /// Part components of the last object the ray hit. GunFire reassigns all five on each hit
        /// and leaves null those the object lacks.
        /// </summary>
        public leg leg;
        public arm arm;
        public upperbody upperbody;
        public head head;
        public body body;
        /// <summary>
        /// Layers the shot raycast can hit.
        /// </summary>
        public LayerMask mask;

        void Start()
        {
            // The reserve starts as full magazines, e.g. 30 × 4 = 120, on top of the full magazine
            // loaded below.
            bulletleft = bulletmag * MaxMag;
            // ReloadTime holds the reload countdown and starts at the full duration.
            ReloadTime = CurrectReloadTime;
            reloadInputName = KeyCode.R;
            currentbullects = bulletmag;
            currentbulletleft = bulletleft;
            UpdateAmmoUI();
            hitsound = false;
            // Play starts on the normal camera, and Aim swaps GunCam in later.
            GunCam.SetActive(false);

            // Sets the initial fire mode by weapon class; weaponType cycles on from here.
            if (isRifle || isSmg)
            {
                isAuto = true;
            }

            if (isBrustWeapon)
            {
                isTripel = true;
            }
            // Aim resets AimSpeed to 0 whenever the aim key is up, so these start values only
            // count if aiming begins on the very first frame.
            if (move.iswalk || move.isSilde || move.iscrouch)
            {
                AimSpeed = 0.1f;
            }
            else if (move.isrun)
            {
                AimSpeed = 0.2f;
            }
            else
            {
                AimSpeed = 0.0001f;
            }

        }
        private void Update()
        {
            // An empty magazine ends any semi-auto or burst window along with its shoot animation.
            有子彈 = currentbullects > 0;
            if (currentbullects == 0)
            {
                anim.SetBool("shoot", false);
                anim2.SetBool("shoot", false);
                ShootTime = 0;
            }

            // firetimer stops growing once it reaches fireRate, so it ends between fireRate and
            // fireRate plus one frame, which is enough for GunFire's gate.
            if (firetimer < fireRate) firetimer += Time.deltaTime; //fireRate 每幀發射

            // isfire follows Mouse0 except while the game is paused at time scale 0.
            if (Time.timeScale == 0)
            {
                isfire = false;
            }
            else
            {
                isfire = Input.GetKey(KeyCode.Mouse0);
            }

            // Aim delay by movement state: 0.1 s when walking, sliding or crouching, 0.2 s when
            // running, and 0.0001 s otherwise. Standing still therefore swaps to GunCam on the
            // first aiming frame.
            if (move.iswalk || move.isSilde || move.iscrouch)
            {
                FireDelay = 0.1f;
            }
            else if (move.isrun)
            {
                FireDelay = 0.2f;
            }
            else
            {
                FireDelay = 0.0001f;
            }

            // Order matters here. Reload sets fireKey to None while reloading before ShootMode
            // reads it, and weaponType runs last, so a mode change takes effect on the next frame.
            Aim(); //瞄準
            Reload();
            ShootMode();
            weaponType();
            // The part fields hold the components of the last object hit. ishit latches the first
            // frame that part's enemy has hp at 0 or below, and GunFire clears it when a hit part
            // still has more hp than damage. While it stays latched these blocks do nothing more, and
            // the hit window below still counts down.
            if (this.leg != null)
            {
                if (this.leg.enemy.hp <= 0 && !ishit)
                {
                    ishit = true;
                    damageCount += 0;
                }
            }
            if (this.body != null)
            {
                if (this.body.enemy.hp <= 0 && !ishit)
                {
                    ishit = true;
                    damageCount += 0;
                }
            }
            if (this.upperbody != null)
            {
                if (this.upperbody.enemy.hp <= 0 && !ishit)
                {
                    ishit = true;
                    damageCount += 0;
                }
            }
            if (this.head != null)
            {
                if (this.head.enemy.hp <= 0 && !ishit)
                {
                    ishit = true;
                    damageCount += 0;
                }
            }
            if (this.arm != null)
            {
                if (this.arm.enemy.hp <= 0 && !ishit)
                {
                    ishit = true;
                    // Clearing Hit here hides Showdamage and zeroes damageCount in this same
                    // frame.
                    Hit = false;
                    damageCount += 0;
                }
            }
            // While Hit holds, this counts the 0.1 s window down and shows the running total. At
            // 60 fps that lasts about six frames, and each new hit restarts it.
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

            // Once the window runs out, Hit is cleared, and the display hides on the next frame's
            // check above.
            if (hittime <= 0)
            {
                hittime = 0;
                Hit = false;

            }

        }
        /// <summary>
        /// Advances one fire mode per ChangeFireMode press, by weapon class. A rifle goes auto →
        /// semi → burst → auto, an SMG swaps auto and semi, and a burst weapon swaps burst and
        /// semi. The else-if chains stop one press from advancing two steps within a class.
        /// </summary>
        public void weaponType()
        {
            if (isRifle)
            {
                if (Input.GetKeyDown(ChangeFireMode) && isAuto == true)
                {
                    isAuto = false;
                    isSemiAuto = true;
                    isTripel = false;
                }
                else if (Input.GetKeyDown(ChangeFireMode) && isSemiAuto == true)
                {
                    isAuto = false;
                    isSemiAuto = false;
                    isTripel = true;
                }
                else if (Input.GetKeyDown(ChangeFireMode) && isTripel == true)
                {
                    isAuto = true;
                    isSemiAuto = false;
                    isTripel = false;
                }
            }
            if (isSmg)
            {
                if (Input.GetKeyDown(ChangeFireMode) && isAuto == true)
                {
                    isAuto = false;
                    isSemiAuto = true;
                }
                else if (Input.GetKeyDown(ChangeFireMode) && isSemiAuto == true)
                {
                    isAuto = true;
                    isSemiAuto = false;
                }
            }
            if (isBrustWeapon)
            {
                if (Input.GetKeyDown(ChangeFireMode) && isTripel == true)
                {
                    isSemiAuto = true;
                    isTripel = false;
                }
                else if (Input.GetKeyDown(ChangeFireMode) && isSemiAuto == true)
                {
                    isSemiAuto = false;
                    isTripel = true;
                }
            }

        }
        public void ShootMode()
        {
            if (isSemiAuto)
            {
                fireRate = ShootRate;
                ShootModeText.text = "半自動";
                // A press adds a 0.05 s window. With ShootRate 0.2, firetimer lets only one shot
                // through before the window closes.
                if (Input.GetKeyDown(fireKey) && 有子彈)
                {
                    ShootTime += 0.05f;
                }
                else
                {
                    // The shoot animation is cleared here but set true again below in the same
                    // frame while a window is still open.
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                }
                // While the window is open, GunFire is tried every frame and fireKey is None, so
                // further presses are ignored. At 60 fps the 0.05 s window reaches 0 or below
                // after about three frames, and the block below then zeroes it and restores
                // Mouse0.
                if (ShootTime != 0)
                {
                    anim.SetBool("shoot", true);
                    anim2.SetBool("shoot", true);
                    GunFire();
                    ShootTime -= Time.deltaTime;
                    fireKey = KeyCode.None;
                }

                if (ShootTime <= 0)
                {
                    isfire = false;
                    ShootTime = 0;
                    fireKey = KeyCode.Mouse0;
                }
            }

            if (isAuto)
            {
                fireRate = ShootRate;
                ShootModeText.text = "全自動";
                // Fires on every frame the trigger is held, by mouse or Joystick1Button5, except
                // while reloading. The actual rate comes only from firetimer.
                if ((Input.GetKey(fireKey) || Input.GetKey(KeyCode.Joystick1Button5)) && 有子彈 && !isReload)
                {
                    anim.SetBool("shoot", true);
                    anim2.SetBool("shoot", true);
                    GunFire();
                }
                else
                {
                    anim.SetBool("shoot", false);
                    anim2.SetBool("shoot", false);
                }

            }

            if (isTripel)
            {
                fireRate = TripelShootRate;
                ShootModeText.text = "連發";
                // A press adds fireRate × FireTime seconds. Pressing again mid-burst does nothing,
                // because fireKey is None until the window closes.
                if (Input.GetKeyDown(fireKey) && 有子彈)
                {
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
                    GunFire();
                    ShootTime -= Time.deltaTime;
                    fireKey = KeyCode.None;
                }

                if (ShootTime <= 0)
                {
                    isfire = false;
                    ShootTime = 0;
                    fireKey = KeyCode.Mouse0;
                }
            }
        }

        public bool Aim()
        {
            // Aiming narrows the spread. shootpoint gets a random pitch within ±1° instead of ±4°,
            // and shootpointRoot turns a random 0–360° about its own z axis each frame.
            if (Input.GetKey(AimDownSide) || Input.GetKey(KeyCode.Joystick1Button4))
            {
                crossHairUI.enabled = false;
                isaim = true;
                shootpoint.localRotation = Quaternion.Euler(Random.Range(-1f, 1f), 0, 0);
                shootpointRoot.Rotate(0, 0, Random.Range(0f, 360f), Space.Self);
            }
            else
            {
                // Releasing the aim key restores GameCam, disables GunCam and resets the hold
                // timer.
                crossHairUI.enabled = true;
                shootpoint.localRotation = Quaternion.Euler(Random.Range(-4f, 4f), 0, 0);
                shootpointRoot.Rotate(0, 0, Random.Range(0f, 360f), Space.Self);
                this.move.GameCam.SetActive(true);
                GunCam.SetActive(false);
                AimSpeed = 0;
                isaim = false;

            }

            if (isaim)
            {
                AimSpeed += Time.deltaTime;
            }

            // AimSpeed is 0 when not aiming, which is below every FireDelay that Update picks, so
            // the swap happens only while aiming. It resets to 0 after each swap, so the swap
            // repeats every FireDelay seconds while the key is held.
            if (AimSpeed >= FireDelay)
            {
                AimSpeed = 0;
                this.move.GameCam.SetActive(false);
                GunCam.SetActive(true);
                // Sets the aiming movement speed, e.g. walkspeed 5 × GunAimSpeed 0.5 = 2.5.
                this.move.MoveSpeed = this.move.walkspeed * this.move.GunAimSpeed;
            }
            return isaim;
        }
        public void GunFire()
        {
            // A shot needs the cooldown to have elapsed and a round in the magazine. Callers try
            // every frame, and this gate sets the real rate of fire.
            if (firetimer < fireRate || currentbullects <= 0) return;
            //第一人稱槍特效
            Instantiate(火花, 槍口特效位置.position, 槍口特效位置.rotation);
            // The bullet object spawns along shootpoint, but damage in this method is decided by
            // the raycast below, along the same forward direction.
            Instantiate(bullet, shootpoint.position, shootpoint.rotation);
            currentbullects--;
            UpdateAmmoUI();
            firetimer = 0;
            playfiresound();

            RaycastHit hit;
            Vector3 shootdirection = shootpoint.forward;

            // A miss still spends the round and leaves the part fields as they were.
            if (Physics.Raycast(shootpoint.position, shootdirection, out hit, range, mask))
            {
                // Reassigning all five clears the parts this object lacks, so Update's kill check
                // follows only the latest hit object.
                this.arm = hit.transform.GetComponent<arm>();
                this.leg = hit.transform.GetComponent<leg>();
                this.head = hit.transform.GetComponent<head>();
                this.body = hit.transform.GetComponent<body>();
                this.upperbody = hit.transform.GetComponent<upperbody>();

                // Practice targets take the weapon's base damage, with no distance scaling.
                if (hit.transform.TryGetComponent(out traintarget target))
                {
                    Hit = true;
                    hittime = 0.1f;
                    damage = Currectdamage;
                    target.hp -= damage;

                    // DeadSound plays on every hit that leaves hp at or below 0, including shots
                    // at a target already at 0.
                    if (target.hp <= 0)
                    {
                        DeadSound();
                    }

                    // Both branches add the rounded damage once, so damageCount is a running total
                    // for the window: hits of 18 and 100 show 118. Mathf.Round sends .5 to the
                    // even number, so 17.5 → 18 and 18.5 → 18.
                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }
                    Hitsound();
                }
                if (hit.transform.TryGetComponent(out body _body))
                {
                    // this.body came from the same transform above, so it equals _body here. ishit
                    // is cleared when the part's hp exceeds damage, which still holds the previous
                    // value at this point, and this lets Update latch again for this enemy.
                    if (this.body != null)
                    {
                        if (this.body.hp > damage)
                        {
                            ishit = false;
                        }
                    }

                    Hit = true;
                    hittime = 0.1f;
                    // Body damage is 0.9× under 40 units, 0.85× from 40 to 80 and 0.8× beyond, so
                    // Currectdamage 20 at 30 units gives 18. The enemy.hp ≤ 0 test comes after the
                    // distance tests, so its zero applies only under 40 units.
                    if (hit.distance >= 40 && hit.distance <= 80)
                    {
                        damage = Currectdamage * 0.85f;
                    }
                    else if (hit.distance > 80)
                    {
                        damage = Currectdamage * 0.8f;
                    }
                    else if (this.body.enemy.hp <= 0)
                    {
                        damage = 0;
                    }
                    else
                    {
                        damage = Currectdamage * 0.9f;
                    }
                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }

                    // TakeDamage receives the same rounded figure that was added to damageCount.
                    _body.TakeDamage(Mathf.Round(damage));
                    Hitsound();
                }
                if (hit.transform.TryGetComponent(out head _head))
                {
                    if (this.head != null)
                    {
                        if (this.head.hp > damage)
                        {
                            ishit = false;
                        }
                    }
                    Hit = true;
                    hittime = 0.1f;
                    // Head damage is 6× under 40 units, 5× from 40 to 80 and 4× beyond, so
                    // Currectdamage 20 at 50 units gives 100.
                    if (hit.distance >= 40 && hit.distance <= 80)
                    {
                        damage = Currectdamage * 5f;
                    }
                    else if (hit.distance > 80)
                    {
                        damage = Currectdamage * 4f;
                    }
                    else if (this.head.enemy.hp <= 0)
                    {
                        damage = 0;
                    }
                    else
                    {
                        damage = Currectdamage * 6f;
                    }

                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }
                    _head.TakeDamage(Mathf.Round(damage));
                    Hitsound();
                }
                if (hit.transform.TryGetComponent(out upperbody _upperbody))
                {
                    if (this.upperbody != null)
                    {
                        if (this.upperbody.hp > damage)
                        {
                            ishit = false;
                        }
                    }

                    Hit = true;
                    hittime = 0.1f;
                    // Upper body damage is 1× under 40 units, 0.95× from 40 to 80 and 0.9× beyond.
                    if (hit.distance >= 40 && hit.distance <= 80)
                    {
                        damage = Currectdamage * 0.95f;
                    }
                    else if (hit.distance > 80)
                    {
                        damage = Currectdamage * 0.9f;
                    }
                    else if (this.upperbody.enemy.hp <= 0)
                    {
                        damage = 0;
                    }
                    else
                    {
                        damage = Currectdamage * 1f;
                    }
                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }
                    Hitsound();

                    _upperbody.TakeDamage(Mathf.Round(damage));
                }
                if (hit.transform.TryGetComponent(out arm _arm))
                {
                    if (this.arm != null)
                    {
                        if (this.arm.hp > damage)
                        {
                            ishit = false;
                        }
                    }
                    Hit = true;
                    hittime = 0.1f;
                    // Arm damage is 0.8× under 40 units, 0.75× from 40 to 80 and 0.7× beyond, and
                    // the leg block below uses the same factors.
                    if (hit.distance >= 40 && hit.distance <= 80)
                    {
                        damage = Currectdamage * 0.75f;
                    }
                    else if (hit.distance > 80)
                    {
                        damage = Currectdamage * 0.7f;
                    }
                    else if (this.arm.enemy.hp <= 0)
                    {
                        damage = 0;
                    }
                    else
                    {
                        damage = Currectdamage * 0.8f;
                    }
                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }
                    Hitsound();

                    _arm.TakeDamage(Mathf.Round(damage));
                }

                if (hit.transform.TryGetComponent(out leg _leg))
                {
                    if (this.leg != null)
                    {
                        if (this.leg.hp > damage)
                        {
                            ishit = false;
                        }
                    }
                    Hit = true;
                    hittime = 0.1f;
                    if (hit.distance >= 40 && hit.distance <= 80)
                    {
                        damage = Currectdamage * 0.75f;
                    }
                    else if (hit.distance > 80)
                    {
                        damage = Currectdamage * 0.7f;
                    }
                    else if (this.leg.enemy.hp <= 0)
                    {
                        damage = 0;
                    }
                    else
                    {
                        damage = Currectdamage * 0.8f;
                    }
                    if (damageCount == 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }

                    }
                    else if (damageCount != 0)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            damageCount += Mathf.Round(damage);
                        }
                    }
                    Hitsound();
                    _leg.TakeDamage(Mathf.Round(damage));
                }
            }
        }

        public void DeadSound()
        {
            audioSource.PlayOneShot(deadSound);
        }

        public void HeadShootSound()
        {
            audioSource.PlayOneShot(headshoot);
        }

        public void Hitsound()
        {
            audioSource2.PlayOneShot(hitmark);
        }
        public void Reload()
        {
            // A reload starts on the reload key when the magazine isn't full, or on a held fire
            // key with an empty magazine. Both need reserve rounds.
            if ((Input.GetKeyDown(reloadInputName) && currentbullects != bulletmag && currentbulletleft != 0) || (Input.GetKey(fireKey) && currentbullects == 0 && currentbulletleft != 0))
            {
                anim.SetBool("Reload", true);
                anim2.SetBool("Reload", true);
                // A held trigger does not restart the reload sound every frame, and a reload
                // already running keeps counting down below. A CurrectReloadTime of 0 leaves
                // ReloadTime at 0. The block below then refills the magazine from reserve every
                // frame without a key press.
                if (ReloadTime != 0 && !isReload)
                {
                    playreloadempty();
                    isReload = true;
                    AimDownSide = KeyCode.None;
                }
            }

            // The countdown has ended, so rounds move from reserve. A 30-round magazine holding 12
            // with 100 in reserve takes 18 and shows 30/82; with 10 in reserve it takes all 10 and
            // shows 22/0.
            if (ReloadTime <= 0)
            {
                // fireKey comes back even when the reserve is empty and the return below skips the
                // rest.
                fireKey = KeyCode.Mouse0;
                //計算要補的彈藥數量
                if (currentbulletleft <= 0) return;
                int bulletNeeded = bulletmag - currentbullects;
                int bulletToReload = currentbulletleft >= bulletNeeded ? bulletNeeded : currentbulletleft;
                //給彈藥
                currentbulletleft -= bulletToReload;
                currentbullects += bulletToReload;
                UpdateAmmoUI();
                isReload = false;
                // Rearms the countdown for the next reload.
                ReloadTime = CurrectReloadTime;
                anim.SetBool("Reload", false);
                anim2.SetBool("Reload", false);
                AimDownSide = KeyCode.Mouse1;
            }

            // fireKey stays None on each frame of the reload, so the key presses ShootMode reads
            // later in the frame do nothing. With CurrectReloadTime 2, the refill happens on the
            // first frame after about 2 s.
            if (isReload)
            {
                fireKey = KeyCode.None;
                ReloadTime -= Time.deltaTime;
            }
        }

        // What the HUD (IxtaRio Interface) shows of this weapon: the magazine and its size.
        public int GetAmmunitionCurrent() => currentbullects;
        public int GetAmmunitionTotal() => bulletmag;

        /// <summary>
        /// Shows magazine/reserve, e.g. 22/0, and is called at Start and after each shot and
        /// refill.
        /// </summary>
        public void UpdateAmmoUI()
        {
            AmmoTextUI.text = currentbullects + "/" + currentbulletleft;
        }

        /// <summary>
        /// Play restarts the source's clip, so a new shot cuts off the previous shot's sound.
        /// </summary>
        public void playfiresound()
        {
            audioSource.clip = weaponsound;
            audioSource.Play();
        }

        public void playreloadempty()
        {
            audioSource.PlayOneShot(reloadempty);
        }

    }
}
