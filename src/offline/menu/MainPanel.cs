/*
 * Runs the in-game HUD and pause menus for one player. A static instance lets other scripts reach
 * it. Start hides every window and loads or creates the player name, and Update polls keys each
 * frame. Update sets the time scale from the pause background and the mainMenu flag, freezes the
 * player and weapon on death or pause, and turns kill counts and experience into ammo, damage and
 * health bonuses. AddScore is the entry point for each kill. MainMenu starts a chain through
 * LeaveRoom, OnLeftRoom and OnDisconnected that ends by loading scene 0.
 */
using offline.hp;
using offline.move;
using offline.weapon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace offline.menu
{
    public class MainPanel : MonoBehaviourPunCallbacks //實體化主選單
    {
        public GameObject LeftTop;            //左上角
        public GameObject PauseMenu;          //遊戲暫停選單
        public GameObject SettingMenu;        //設定
        public GameObject PauseMenuBG;        //遊戲暫停背景
        public GameObject CrolMenu;           //快捷列視窗
        public GameObject MiddleWindow;       //死亡中間表格
        public GameObject ExitWindow;
        public GameObject MainMenuWindow;     //主選單
        /// <summary>
        /// Set in Awake, so it is ready before any Start runs; MoveMent reads CrolMenu through it,
        /// and each new MainPanel's Awake overwrites it.
        /// </summary>
        public static MainPanel instance; //無法刪除
        public string playerName;             //菜單顯示玩家姓名
        public int GameScore;                  //玩家分數
        /// <summary>
        /// Kills since the last ammo bonus: AddScore raises it by one, and Update sets it back to
        /// zero once it reaches 5.
        /// </summary>
        public float killcount;          //連殺
        public Text playerNameText;
        public Text Score;
        public Text MaxScore;
        /// <summary>
        /// Starts false, so the first CrolTipsKey press shows CrolMenu whatever its state in the
        /// scene.
        /// </summary>
        private bool isopen;           //開關視窗使用的bool
        /// <summary>
        /// Set by MainMenu; once it is true, Update keeps Time.timeScale at 1 while paused or dead
        /// instead of freezing the game.
        /// </summary>
        public bool mainMenu;         //回主選單檢查
        public weaponcontroller weaponcontroller;
        public MoveMent player;
        public targetborn targetborn;
        public Text end;              //死亡顯示
        public Text LevelText;        //顯示等級
        public int ScoreAdd = 1;      //計分器
        public int Level;             //等級
        public int Exp;               //經驗
        /// <summary>
        /// Experience needed for the next level; each level-up adds LevelUpExpEarn to it, e.g. 100
        /// becomes 150 with an earn of 50.
        /// </summary>
        public int LevelUpExp;        //升級經驗
        public int LevelUpExpEarn;    //升級所需經驗
        /// <summary>
        /// Experience added by each AddScore call.
        /// </summary>
        public int killExp;           //殺人經驗
        public KeyCode CrolTipsKey = KeyCode.LeftAlt;     //快捷列
        public SenstivtyOnline sens;
        public expBar exp;

        private void Awake()
        {
            instance = this;
        }


        private void Start()
        {
            // Reuses the saved name or builds a guest name with a four-digit number; saving it
            // straight away keeps that guest name for later sessions.
            playerName = PlayerPrefs.GetString("PlayerName", "遊客" + Random.Range(1000, 9999).ToString());
            PlayerPrefs.SetString("PlayerName", playerName);
            PlayerPrefs.Save();
            playerNameText.text = playerName;//上顯示的玩家名稱

            GameScore = 0;
            Score.text = string.Format("Score {0}", GameScore);

            MiddleWindow.SetActive(false);
            PauseMenu.SetActive(false);
            ExitWindow.SetActive(false);
            MainMenuWindow.SetActive(false);
            SettingMenu.SetActive(false);
            PauseMenuBG.SetActive(false);
            // Only Level is reset here; Exp and LevelUpExp keep their Inspector values, and the
            // bar starts from them.
            Level = 1;

            // exp is optional, and every use of it in this class is null-checked.
            if (exp != null)
            {
                exp.SetMaxExp(LevelUpExp);
                exp.SetExp(Exp);
            }
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PauseButton();
            }

            // The else-if allows one toggle per press; two separate ifs would open and then close
            // the menu in the same frame.
            if (Input.GetKeyDown(CrolTipsKey) && isopen)
            {
                CrolMenu.SetActive(false);//隱藏
                isopen = false;
            }
            else if (Input.GetKeyDown(CrolTipsKey) && !isopen)
            {
                CrolMenu.SetActive(true);//打開
                isopen = true;
            }

            // While paused, time freezes unless the main menu was chosen; the death check below
            // runs after this and can set the scale again in the same frame.
            if (PauseMenuBG.active)
            {
                if (mainMenu)
                {
                    Time.timeScale = 1f;
                }
                else
                {
                    Time.timeScale = 0f;
                }

            }
            else
            {
                Time.timeScale = 1f;
            }

            // While dead, this runs every frame and returns before the pause-state block below, which
            // would re-enable the player and weapon.
            if (player.health <= 0)
            {
                MiddleWindow.SetActive(true);
                LeftTop.SetActive(false);
                // The cursor is unlocked so the death window's buttons can be clicked.
                Cursor.lockState = CursorLockMode.None;
                if (mainMenu)
                {
                    Time.timeScale = 1f;
                }
                else
                {
                    Time.timeScale = 0f;
                }
                player.enabled = false;
                weaponcontroller.enabled = false;
                if (end != null)
                {
                    end.text = "你死了";
                }
                // Final score and level are rewritten every frame while dead.
                MaxScore.text = "Score: " + GameScore.ToString() + " Level:  " + Level.ToString();
                return;
            }

            // While paused, the input scripts are off and the weapon's audio is paused; unpausing
            // resumes the clip rather than restarting it.
            if (PauseMenuBG.active)
            {
                player.enabled = false;
                weaponcontroller.enabled = false;
                weaponcontroller.audioSource.Pause();

            }
            else
            {
                player.enabled = true;
                weaponcontroller.enabled = true;
                weaponcontroller.audioSource.UnPause();

            }

            // Every fifth kill adds two magazines of reserve ammo and one MaxMag, e.g. a bulletmag
            // of 30 adds 60 to currentbulletleft.
            if (killcount >= 5f) // pro gun
            {
                killcount = 0;
                weaponcontroller.currentbulletleft += weaponcontroller.bulletmag * 2;
                weaponcontroller.MaxMag++;
                weaponcontroller.UpdateAmmoUI();

            }

            // At most one level is gained per frame, and any excess is lost because Exp returns to
            // zero, e.g. 130 against 100 leaves 0, not 30.
            if (Exp >= LevelUpExp)
            {
                LevelUpExp += LevelUpExpEarn;
                Exp = 0;
                Level++;
                weaponcontroller.Currectdamage += 5;
                weaponcontroller.UpdateAmmoUI();//update目前子彈數/總子彈數

                if (targetborn != null)
                {
                    // Health and max health both grow by ten per round, e.g. round 3 adds 30 to
                    // each, so the current fill keeps its place below the new maximum.
                    player.health += 10 * targetborn.roundCount;
                    player.maxhealth += 10 * targetborn.roundCount;
                }

                if (exp != null)
                {
                    exp.SetMaxExp(LevelUpExp);
                }
            }

            if (LevelText != null)
            {
                LevelText.text = "Level" + Level.ToString();
            }
        }

        /// <summary>
        /// Called once per kill: adds score, experience and one kill to the streak, refreshes the
        /// bar, and lowers the spawner's enemy count.
        /// </summary>
        public void AddScore()
        {
            GameScore += ScoreAdd;
            Exp += killExp;
            Score.text = string.Format("Score {0}", GameScore);
            killcount++;

            if (exp != null)
            {
                exp.SetExp(Exp);
            }

            if (targetborn != null)
            {
                targetborn.enemyCount -= 1;
            }
        }


        public bool IsGameEnd()
        {
            return false;
        }

        public void ClickReStartGame()
        {
            SceneManager.LoadScene(1);
        }

        /// <summary>
        /// Time is restored before leaving; OnLeftRoom then disconnects, and OnDisconnected loads
        /// scene 0.
        /// </summary>
        public void MainMenu()//按下主目錄鍵
        {
            Time.timeScale = 1f;
            mainMenu = true;
            PhotonNetwork.LeaveRoom(true);
        }

        public override void OnLeftRoom()
        {
            PhotonNetwork.Disconnect();
        }

        public override void OnDisconnected(DisconnectCause cause)
        {
            // 回到登入畫面
            SceneManager.LoadScene(0);
        }

        public void ExitGameButton()//按下退出鍵
        {
            Application.Quit();
        }


        /// <summary>
        /// Like checkmenu and SettingButton, swaps the pause list for a sub-window but keeps the
        /// background up, so Update stays in the paused state.
        /// </summary>
        public void MainMenuCheck()
        {
            PauseMenu.SetActive(false);
            MainMenuWindow.SetActive(true);
            PauseMenuBG.SetActive(true);
        }

        public void checkmenu()
        {
            PauseMenu.SetActive(false);
            ExitWindow.SetActive(true);
            PauseMenuBG.SetActive(true);
        }

        /// <summary>
        /// Cancels a confirmation window and returns to the pause list.
        /// </summary>
        public void no()
        {
            PauseMenuBG.SetActive(true);
            PauseMenu.SetActive(true);
            ExitWindow.SetActive(false);
            MainMenuWindow.SetActive(false);

        }

        public void SettingButton()
        {
            PauseMenu.SetActive(false);
            SettingMenu.SetActive(true); PauseMenuBG.SetActive(true);
        }

        /// <summary>
        /// ESC steps back one level: it opens the pause screen if closed, closes it from the pause
        /// list, and returns to the pause list from settings or a confirmation window.
        /// </summary>
        public void PauseButton()//ESC按下遊戲暫停選單
        {
            if (PauseMenuBG.active == false)
            {
                PauseMenuBG.SetActive(true);
                // While the player is dead, Update shows MiddleWindow again on the next frame.
                PauseMenu.SetActive(true); MiddleWindow.active = false;
                Cursor.lockState = CursorLockMode.None;
                return;
            }
            if (PauseMenu.active == true)
            {
                // PauseMenu itself stays active; hiding the background alone is what Update treats
                // as unpaused.
                PauseMenuBG.SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
                return;
            }
            if (SettingMenu.active == true)
            {
                PauseMenuBG.SetActive(true);
                PauseMenu.SetActive(true);
                SettingMenu.SetActive(false);
                return;
            }

            if (ExitWindow.active == true || MainMenuWindow.active == true)
            {
                no();
            }

        }
    }
}
