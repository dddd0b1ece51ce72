/*
 * Runs offline waves. When no enemies remain, a 10-second countdown starts. When it ends, the
 * round number rises, ammo is refilled and a growing wave spawns at random spawn points. Clearing
 * round 10 shows the win screen, sets the time scale and disables the player and weapon scripts.
 * This script only adds to enemyCount.
 */
using UnityEngine;
using UnityEngine.UI;
using offline.weapon;
using offline.menu;
using offline.move;

public class targetborn : MonoBehaviour
{
    [SerializeField] int onetimeborn = 5;  //一輪的怪數量
    [SerializeField] private int bornAdd;//一回合遞增
    [SerializeField] private GameObject[] bornpoint = new GameObject[0];//生成地
    public float nextborntime;//下回合倒數秒數
    [SerializeField] private GameObject[] target;   
    [SerializeField] private Text ShowNextBornTime;
    public int random;//隨機生成點
    public Text nextround, leftEnemy, end;//左上回合，敵人數量，結束訊息顯示
    public int roundCount;//目前回合
    public int enemyCount;//場上敵人數量
    public bool roundadd;//敵人消滅才進入下一回合
    public bool isCount;//若敵人(倒數中是否打開開關) 一回合之後打開
    public MainPanel main; //"主頁腳本
    public MoveMent player;
    public weaponcontroller weapon;
    public enemy enemy;

    void Start()
    {
        nextborntime = 10;//下一回合時間
    }
    // Update is called once per frame
    void Update()
    {
        nextround.text = "第" + roundCount.ToString() + "回合";
        leftEnemy.text = "剩餘敵人:" + enemyCount.ToString();
        // This runs every frame for as long as round 10 has no enemies left.
        if (roundCount == 10 && enemyCount == 0)
        {
            main.MiddleWindow.SetActive(true);
            main.LeftTop.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            // Time keeps running only when main.mainMenu is set. Otherwise time freezes, deltaTime
            // becomes zero and the wave countdown stops as well.
            if (main.mainMenu)
            {
                Time.timeScale = 1f;
            }
            else
            {
                Time.timeScale = 0f;
            }
            weapon.Showdamage.enabled = false;
            end.text = "遊戲勝利";
            main.MaxScore.text = "Score: " + main.GameScore + " Level:  " + main.Level;
            player.enabled = false;
            weapon.enabled = false;
        }
     
        RoundEnd();
    }
    private void RoundEnd()
    {
        // While no enemies remain, the label shows the rounded seconds left and the countdown
        // keeps going.
        if (enemyCount <= 0)
        {
            ShowNextBornTime.text = "敵人將在" + Mathf.Round(nextborntime).ToString() + "內抵達戰場";
            isCount = true;
        }//***如果回合怪物數量 小於或等於
        //達成條件打開該節點才會開始倒數
        if (isCount)
        {

            nextborntime -= Time.deltaTime;
        }
        // Starting from 10 and losing deltaTime each frame, this is reached after about 10
        // seconds, and the timer is set back to 10.
        if (nextborntime <= 0)
        {
            isCount = false;//倒數結束關閉
            nextborntime = 10;
            roundCount += 1;
            roundadd = true;//找下一個直途補敵的回合條件
            ShowNextBornTime.text = "殺光所有怪物";
            // Refills the magazine every round. From round 2 on, reserve ammo also grows by
            // bulletmag × MaxMag, for example 30 × 4 = 120.
            weapon.currentbullects = weapon.bulletmag;
            if (roundCount > 1)
            {              
                for (int i = 0; i < 1; i++)
                {
                    // The loop body runs once, so wave size grows cumulatively. Starting at 5 with
                    // bornAdd 2, round 2 spawns 7, round 3 spawns 11 (7 + 2×2) and round 4 spawns
                    // 17.
                    onetimeborn += bornAdd * (roundCount-1) ;
                }
                weapon.currentbulletleft += weapon.bulletmag * weapon.MaxMag;
            }          
            weapon.UpdateAmmoUI();
            // The whole wave is added before spawning, so any enemies still alive would add to the
            // new total.
            enemyCount = enemyCount + onetimeborn;
            for (int i = 0; i < onetimeborn; i++)
            {
                borntarget();
            }


        }
    }
    private void borntarget()
    {
        // Random.Range with integer bounds leaves out the upper bound, so the index is valid
        // whenever bornpoint is not empty. The index is kept in enemy.DestPoint and then used for
        // both position and rotation.
        enemy.DestPoint = Random.Range(0, bornpoint.Length);//隨機抽生成點     
        int r = Random.Range(0, target.Length);//怪物隨機生成
        Vector3 jitter = Vector3.zero;
        // Offsets each spawn by up to ±0.5 on x and y, so enemies from the same point do not stack
        // exactly.
        jitter.x = Random.Range(-0.5F, 0.5f);
        jitter.y = Random.Range(-0.5f, 0.5f);        
        jitter.z = 0 ;
        Instantiate(target[r], bornpoint[enemy.DestPoint].transform.position + jitter, bornpoint[enemy.DestPoint].transform.rotation);//怪物生成
    }
}
