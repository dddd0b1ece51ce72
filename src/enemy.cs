/*
 * An enemy that wanders between randomly chosen waypoints in a tagged group, heads for the player
 * while a search timer is running, and scores a kill when its health runs out. Awake picks the
 * waypoint group from DestPoint, and Start then caches the player, spawner, score panel and agent
 * and scales stats by round. Update steers, pauses at each destination, runs the hit and walk
 * animations and triggers death every frame. This file only counts down and resets the
 * GetEnemy/StopSearch and getHit/getHitTime pairs.
 */
using UnityEngine;
using offline.move;
using offline.menu;
using UnityEngine.AI;
using Photon.Pun;
using UnityEngine.UI;

public class enemy : MonoBehaviourPun
{
    public Transform goal;
    public Transform[] points;
    public GameObject point;
    public int destPoint;
    public NavMeshAgent agent;
    public Transform Player;

    [SerializeField] public Animator anim;
    [SerializeField] public AudioSource audioSource;
    public AudioClip walksound;
    public static enemy instance;
    public MoveMent player;
    public MainPanel main;
    public targetborn born;

    public bool getHit;
    public float getHitTime;
    public int DestPoint;
    public int randompoint;

    public bool GetEnemy;
    public float StopSearch;
    public float delay;

    public float hp = 100;
    bool isDie=false;
    public float maxhp = 100;
    public float damage=20;

    private void Awake()
    {
        // DestPoint is read in Awake, before Start runs, so it has to be set on the prefab or in
        // the inspector; a value outside 0–8 leaves point unassigned for Start.
        switch (DestPoint)
        {
            case 0:
                {
                    point = GameObject.FindGameObjectWithTag("point 0");
                    break;
                }
            case 1:
                {
                    point = GameObject.FindGameObjectWithTag("point 1");
                    break;
                }
            case 2:
                {
                    point = GameObject.FindGameObjectWithTag("point 2");
                    break;
                }
            case 3:
                {
                    point = GameObject.FindGameObjectWithTag("point 3");
                    break;
                }
            case 4:
                {
                    point = GameObject.FindGameObjectWithTag("point 4");
                    break;
                }
            case 5:
                {
                    point = GameObject.FindGameObjectWithTag("point 5");
                    break;
                }
            case 6:
                {
                    point = GameObject.FindGameObjectWithTag("point 6");
                    break;
                }
            case 7:
                {
                    point = GameObject.FindGameObjectWithTag("point 7");
                    break;
                }
            case 8:
                {
                    point = GameObject.FindGameObjectWithTag("point 8");
                    break;
                }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<MoveMent>();
        born = GameObject.FindGameObjectWithTag("born").GetComponent<targetborn>();


        Player = GameObject.FindGameObjectWithTag("Player").transform;

        // GetComponentsInChildren includes the group object's own Transform, so a group with 4
        // children yields 5 possible destinations.
        points = point.transform.GetComponentsInChildren<Transform>();

        transform.LookAt(Player.position);
        goal = GameObject.FindGameObjectWithTag("Player").transform;

        // hp is reset to maxhp before the round bonus so the bonus stacks on maxhp; for example,
        // round 3 adds 10*(3-1)=20, giving 120 hp and 40 damage with the defaults.
        hp = maxhp;
        main = GameObject.FindGameObjectWithTag("main").GetComponent<MainPanel>();
        agent = GetComponent<NavMeshAgent>();
        if (born.roundCount > 1)
        {
            hp += (10 * (born.roundCount - 1));
            damage += (10 * (born.roundCount - 1));
        }
        GotoNextPoint();
    }
    void GotoNextPoint()
    {
        // The integer overload of Random.Range excludes its upper bound, so the result is already
        // 0..Length-1 and the modulo below leaves it unchanged.
        randompoint =Random.Range(0 , points.Length);

        // 返回，如果在這個幀沒有點


        if (points.Length == 0)
            return;

       
        destPoint = (randompoint) % points.Length;


    }

    void Update()
    {
        if (GetEnemy)
        {
            // The timer drains only while chasing; once it reaches zero, the check further down
            // switches back to patrolling.
            StopSearch -= Time.deltaTime;
            agent.destination = goal.position;
        }
        else
        {
            agent.destination = points[destPoint].position;
        }




        // Closer than 10 units, the agent stops and accumulates delay; after 3 seconds a new
        // random point is picked and it resumes. This also happens while chasing, so the enemy
        // pauses near the player too.
        if (!agent.pathPending && agent.remainingDistance < 10)
        {

            delay += Time.deltaTime;
            agent.isStopped = true;
        }

        if (delay > 3)
        {
            delay = 0;
            GotoNextPoint();
            agent.isStopped = false;
        }



        if (StopSearch <= 0)
        {
            StopSearch = 0;
            GetEnemy = false;
        }

        if (getHit == true)
        {
            anim.SetBool("Gethit", true);

            getHitTime -= Time.deltaTime;
        }

        // This runs every frame once the timer is at zero, which keeps Gethit false until getHit
        // is set again.
        if (getHitTime <= 0)
        {
            getHitTime = 0;
            getHit = false;
            anim.SetBool("Gethit", false);
        }

        if (hp <= 0)
        {
            // This is called every frame while hp <= 0 until the object is gone; the isDie guard
            // keeps the sound and score to a single call.
            death();
        }

        Move();
        if (Time.timeScale == 0)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.UnPause();
        }
    }

    public void death()
    {
        if (isDie) return;
        player.weapon.DeadSound();
        agent.isStopped = true;
        isDie = true;
        anim.SetBool("death", true);
    
        // The 0.5 second delay lets the death animation start before removal.
        Destroy(gameObject,0.5f);

        main.AddScore();
    }

    public void Move()
    {
        // Any nonzero velocity counts as walking.
        if (agent.velocity.sqrMagnitude <= 0f)
        {
            anim.SetBool("walk", false);
        }
        else
        {
            anim.SetBool("walk", true);
        }

        playmovesound();
    }

    public void playmovesound()
    {
        // The walk clip is restarted whenever nothing is playing, so it effectively loops.
        if (audioSource.isPlaying == false)
        {
            audioSource.clip = walksound;
            audioSource.Play();      
        }
    }

    public void TakeDamage(float damage)
    {
        // hp is not clamped and may go negative; death is handled by Update on the next frame.
        hp -= damage;
     
        Debug.Log(damage);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            // The cached player takes the round-scaled damage on each new trigger entry by a
            // Player-tagged collider.
            player.TakeDamage(damage);
        }
    }
}
