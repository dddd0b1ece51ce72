/*
 * Runs one player's in-game HUD and pause menus over Photon, and keeps a shared eight-slot
 * scoreboard in GameManger. Each networked copy takes a slot number from its PhotonView's ViewID.
 * On Start and on every Update it copies its GameScore and playerName into that slot, then redraws
 * all eight leaderboard rows from GameManger. Only the owning copy reads input, opens menus and
 * sends its score and name through OnPhotonSerializeView; remote copies receive them there and
 * hide their HUD. While the pause background is active, Update keeps weapon and movement control
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
public class MainPanelOnline : MonoBehaviourPunCallbacks, IPunObservable
{
    /// <summary>
    /// Every copy that runs Awake overwrites this, so it points to the copy that awoke most
    /// recently, which need not be the local player's.
    /// </summary>
    public static MainPanelOnline instance;
    public GameObject LeftTop;
    public int ScoreAdd = 1;
    public GameObject leaderBoard;
    public Text LeftTime,ping;
    public GameObject PauseMenu;
    public GameObject SettingMenu;
    public GameObject PauseMenuBG;
    public GameObject CrolMenu;
    public KeyCode CrolTipsKey = KeyCode.LeftAlt;
    public GameObject ExitWindow;
    public GameObject MainMenuWindow;
    public mp.weapon.WeaponControllerOnline weaponcontroller;
    public mp.move.MoveMentOnline player;
    public mp.move.playerControl control;
    public bool isopen;
    public SenstivtyOnline sens;
    public Text Score;
    public KeyCode esc = KeyCode.Escape;
    public int GameScore;
    public int id;
    public Image weapon;
    public string playerName;
    public Text PlayerName;
    public GameObject WinBoard;
    public Text WinText;
    public Text Player1;
    public Text Player2;
    public Text Player3;
    public Text Player4;
    public Text Player5;
    public Text Player6;
    public Text Player7;
    public Text Player8;
    #region Photon

    /// <summary>
    /// The send order and the receive order must match: GameScore first, then playerName. Otherwise
    /// the casts on the receiving side read the wrong values.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)//如果是主玩家
        {
            stream.SendNext(GameScore);//把GameScore丟出去給他
            stream.SendNext(playerName);
        }
        else//如果不是主玩家
        {
            GameScore = (int)stream.ReceiveNext();
            playerName = (string)stream.ReceiveNext();
        }
    }
    #endregion
    public void Awake()
    {

        instance = this;
        // Only the locally owned panel registers itself as GameManger's main panel, so remote
        // players' copies never replace it.
        if (photonView.IsMine) GameManger.instance.main = GetComponent<MainPanelOnline>();
    }

    private void Start()
    {
        if (photonView.IsMine)
        {
            // A first-time player gets the default prefix plus a random integer from 1000 to 9998,
            // since the int Random.Range excludes its upper bound. Saving it right away keeps that
            // name on later runs.
            playerName = PlayerPrefs.GetString("PlayerName", "遊客" + Random.Range(1000, 9999));
            PlayerPrefs.SetString("PlayerName", playerName);
            PlayerPrefs.Save();
            PlayerName.text = playerName;
        }
        // PUN allocates ViewIDs in blocks of 1000 per actor, so this yields the owner's actor
        // number: ViewID 2001 gives slot 2. Values outside 1 to 8, such as 0 for scene-owned
        // views, fall to default and touch no slot.
        id = photonView.ViewID / 1000;
        switch (id)
        {
            case 1:
                GameScore = GameManger.instance.player1SCORE;
                GameManger.instance.playerName1 = playerName;
                break;
            case 2:
                GameScore = GameManger.instance.player2SCORE;
                GameManger.instance.playerName2 = playerName;
                break;
            case 3:
                GameScore = GameManger.instance.player3SCORE;
                GameManger.instance.playerName3 = playerName;
                break;
            case 4:
                GameScore = GameManger.instance.player4SCORE;
                GameManger.instance.playerName4 = playerName;
                break;
            case 5:
                GameScore = GameManger.instance.player5SCORE;
                GameManger.instance.playerName5 = playerName;
                break;
            case 6:
                GameScore = GameManger.instance.player6SCORE;
                GameManger.instance.playerName6 = playerName;
                break;
            case 7:
                GameScore = GameManger.instance.player7SCORE;
                GameManger.instance.playerName7 = playerName;
                break;
            case 8:
                GameScore = GameManger.instance.player8SCORE;
                GameManger.instance.playerName8 = playerName;
                break;
            default:
                break;
        }

        // Remote players' copies hide their HUD pieces and disable input, so only the local
        // player's HUD is shown and only the local player drives control.
        if (!photonView.IsMine)
        {
            PlayerName.enabled = false;
            weapon.gameObject.SetActive(false);
            LeftTop.SetActive(false);
            ping.gameObject.SetActive(false);
            CrolMenu.SetActive(false);
            control.enabled = false;
        }
        isopen = true;
        WinBoard.SetActive(false);
        leaderBoard.SetActive(false);
        PauseMenu.SetActive(false);
        SettingMenu.SetActive(false);
        PauseMenuBG.SetActive(false);
        ExitWindow.SetActive(false);
        MainMenuWindow.SetActive(false);
        // Runs after the shared reset above and re-enables control for the owner only.
        if (photonView.IsMine) control.enabled = true;
        // Turns off Photon's automatic scene sync, so scene loads are not forced to follow the
        // master client.
        PhotonNetwork.AutomaticallySyncScene = false;
    }
    public void Update()
    {
        // Runs for every copy, so remote panels also show the score they last received.
        Score.text = string.Format("Score {0}", GameScore);
        if (photonView.IsMine)
        {
            if (Input.GetKeyDown(esc))
            {
                PauseButton();
            }
            // The else-if makes one key press flip isopen exactly once; two separate ifs would
            // close and reopen the tips in the same frame.
            if (Input.GetKeyDown(CrolTipsKey) && isopen)
            {
                CrolMenu.SetActive(false);
                isopen = false;
            }
            else if (Input.GetKeyDown(CrolTipsKey) && !isopen)
            {
                CrolMenu.SetActive(true);
                isopen = true;
            }

            // An open pause background disables weapon and movement control. They come back only
            // once it is closed and GameManger's death text is hidden, so input stays off during
            // the death state.
            if (PauseMenuBG.active)
            {
                weaponcontroller.enabled = false;
                control.enabled = false;
            }
            else if (!PauseMenuBG.active && !GameManger.instance.deathText.enabled)
            {
                weaponcontroller.enabled = true;
                control.enabled = true;
            }
            ping.text = "ping: " + PhotonNetwork.GetPing();
            // Holding Tab shows the leaderboard in place of the HUD, but not while a pause menu is
            // open. The tips panel is restored on release only if the player had it toggled open.
            if (Input.GetKey(KeyCode.Tab) && !PauseMenuBG.active)
            {
                leaderBoard.SetActive(true);
                weapon.gameObject.SetActive(false);
                LeftTop.SetActive(false);
                ping.gameObject.SetActive(false);
                if (isopen)
                {
                    CrolMenu.SetActive(false);
                }
            }
            else
            {
                leaderBoard.SetActive(false);
                weapon.gameObject.SetActive(true);
                LeftTop.SetActive(true);
                ping.gameObject.SetActive(true);
                if (isopen)
                {
                    CrolMenu.SetActive(true);
                }
            }

            // While either confirmation window is open, the name is blanked. Through the slot copy
            // below and the serialized value, this empties this player's leaderboard row for
            // everyone.
            if (ExitWindow.active || MainMenuWindow.active)
            {
                playerName = "";
            }
            else
            {
                playerName = PlayerPrefs.GetString("PlayerName");
            }
        }
        // Every copy, owned or remote, writes its current score and name into its slot each frame.
        // Remote copies therefore feed GameManger with the values they received over the network.
        id = photonView.ViewID / 1000;
        switch (id)
        {
            case 1:
                GameManger.instance.player1SCORE = GameScore;
                GameManger.instance.playerName1 = playerName;
                break;
            case 2:
                GameManger.instance.player2SCORE = GameScore;
                GameManger.instance.playerName2 = playerName;
                break;
            case 3:
                GameManger.instance.player3SCORE = GameScore;
                GameManger.instance.playerName3 = playerName;
                break;
            case 4:
                GameManger.instance.player4SCORE = GameScore;
                GameManger.instance.playerName4 = playerName;
                break;
            case 5:
                GameManger.instance.player5SCORE = GameScore;
                GameManger.instance.playerName5 = playerName;
                break;
            case 6:
                GameManger.instance.player6SCORE = GameScore;
                GameManger.instance.playerName6 = playerName;
                break;
            case 7:
                GameManger.instance.player7SCORE = GameScore;
                GameManger.instance.playerName7 = playerName;
                break;
            case 8:
                GameManger.instance.player8SCORE = GameScore;
                GameManger.instance.playerName8 = playerName;
                break;
            default:
                break;
        }
        // A slot whose name is the empty string shows a blank row; for example, name "A" with
        // score 3 shows "A score3".
        if (GameManger.instance.playerName1 != "")
        {
            Player1.text = GameManger.instance.playerName1 + " score" + GameManger.instance.player1SCORE;
        }
        else
        {
            Player1.text = "";
        }
        if (GameManger.instance.playerName2 != "")
        {
            Player2.text = GameManger.instance.playerName2 + " score" + GameManger.instance.player2SCORE;
        }
        else
        {
            Player2.text = "";
        }
        if (GameManger.instance.playerName3 != "")
        {
            Player3.text = GameManger.instance.playerName3 + " score" + GameManger.instance.player3SCORE;
        }
        else
        {
            Player3.text = "";
        }
        if (GameManger.instance.playerName4 != "")
        {
            Player4.text = GameManger.instance.playerName4 + " score" + GameManger.instance.player4SCORE;
        }
        else
        {
            Player4.text = "";
        }
        if (GameManger.instance.playerName5 != "")
        {
            Player5.text = GameManger.instance.playerName5 + " score" + GameManger.instance.player5SCORE;
        }
        else
        {
            Player5.text = "";
        }
        if (GameManger.instance.playerName6 != "")
        {
            Player6.text = GameManger.instance.playerName6 + " score" + GameManger.instance.player6SCORE;
        }
        else
        {
            Player6.text = "";
        }
        if (GameManger.instance.playerName7 != "")
        {
            Player7.text = GameManger.instance.playerName7 + " score" + GameManger.instance.player7SCORE;
        }
        else
        {
            Player7.text = "";
        }
        if (GameManger.instance.playerName8 != "")
        {
            Player8.text = GameManger.instance.playerName8 + " score" + GameManger.instance.player8SCORE;
        }
        else
        {
            Player8.text = "";
        }
    }
    /// <summary>
    /// Updates the shown score immediately. Only the owner's value is sent onward, because remote
    /// copies overwrite GameScore with what they receive.
    /// </summary>
    public void AddScore(int score)
    {
        this.GameScore += score;
        Score.text = string.Format("Score {0}", GameScore);
    }
    /// <summary>
    /// Guarded by ownership, so a UI event on a remote copy cannot trigger the leave.
    /// </summary>
    public void MainMenu()
    {
        if (photonView.IsMine)
        {
            GameManger.instance.退出遊戲();
        }
    }

    public void ExitGameButton()
    {
        if (photonView.IsMine)
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Swaps the pause menu for the main-menu confirmation and keeps the background active, so
    /// Update keeps input disabled.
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
    /// Cancels either confirmation and returns to the pause menu, closing both windows because it
    /// cannot tell which one was open.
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
        SettingMenu.SetActive(true);
        PauseMenuBG.SetActive(true);
    }
    /// <summary>
    /// Escape steps back one level. With no background, it opens the pause menu and frees the
    /// cursor. From the pause menu, it hides the background and relocks the cursor. From settings,
    /// it returns to the pause menu. From a confirmation window, it calls no().
    /// </summary>
    public void PauseButton()
    {
        if (!PauseMenuBG.active)
        {
            PauseMenuBG.SetActive(true);
            PauseMenu.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
        }
        else if (PauseMenu.active)
        {
            PauseMenuBG.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;

        }
        else if (SettingMenu.active)
        {
            PauseMenuBG.SetActive(true);
            PauseMenu.SetActive(true);
            SettingMenu.SetActive(false);
        }
        else if (ExitWindow.active || MainMenuWindow.active)
        {
            no();
        }
    }

}
