/*
 * Main menu and matchmaking controller. It shows one panel at a time and keeps the region choice,
 * player count and score limit in PlayerPrefs. Buttons start a Photon connection.
 * OnConnectedToMaster then creates a hidden room for zombie or fire-range play, or joins a random
 * room, and OnJoinRandomFailed creates an open room instead. Once a room is full, 刷新配對訊息 closes it
 * and the master client loads the map that MenuPlayer chose. Leaving a room returns to the main
 * panel and disconnects.
 */
using UnityEngine;
using UnityEngine.UI;//連結能影響到CANVAS的東西
using TMPro; //連結文字視窗
using Photon.Pun;//連結PUN
using System;
using Photon.Realtime;//連結Realtime
using UnityEngine.SceneManagement;
using mp.move;
using UnityEngine.Audio;
using mp.weapon;
public class menu : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Set in every Awake, so the most recently loaded menu wins. MenuPlayer's RPC reaches the menu
    /// through this field.
    /// </summary>
    public static menu instance;
    [SerializeField] private Animator anim;
    [SerializeField] private Animator multiMenu;
    #region 背景選單
    [SerializeField] private GameObject MainMenu, SettingMenu, MatchMenu, SeverMenu,LodingMenu,ExitMenu,
        NameMenu;
    [SerializeField] private Button ReName;
    [SerializeField] private InputField InputName;
    #endregion
    #region 配對
    [SerializeField] private GameObject MulitplayerMenu;
    [SerializeField] private Text MatchText;
    [SerializeField] private Text MapText;
    [SerializeField] private Text SeverText;
    public TMP_InputField InputCount;
    public TMP_InputField InputScore;
    public string playerName;
    public bool HitTDM;
    public bool HitFRA;
    public int playerCount;
    public Slider ModeNum;
    public playerControl player;
    public int ModeCount;
    #endregion
    #region 靈敏度
    public bool Asia;
    public bool Jp;
    public bool kr;
    public bool Hk;
    public bool Au;
    public bool Zombie;
    public bool FireRange;
    public SenstivtyOnline sens;
    public string play;
    public int Score;
    private int SeverCount;
    private bool 主動離線重啟遊戲;
    #endregion
    #region 切配對
    [SerializeField] private GameObject CancelButton;
    #endregion
    #region 生成Player
    [SerializeField] private GameObject menuPlayer;
    #endregion
    #region 開始遊戲生成計數器
    public float Startgame;
    #endregion
    #region 隨機房號
    /// <summary>
    /// Set by MenuPlayer's RPC to 3 or 4. It picks the map label and is also the build index that
    /// 開始遊戲 loads.
    /// </summary>
    public int RandomRoom;
    #endregion
    private void Awake()
    {
        instance = this;      
    }
    private void Start()
    {
        ReName.GetComponentInChildren<Text>().text = PlayerPrefs.GetString("PlayerName", "重新命名");//初始化改名字按鈕
        NameMenu.SetActive(false);
        SettingMenu.SetActive(false);
        MulitplayerMenu.SetActive(false);
        MatchMenu.SetActive(false);
        CancelButton.SetActive(false);
        SeverMenu.SetActive(false);
        LodingMenu.SetActive(false);
        ExitMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
      
     
        // When returning to the menu from a room, this leaves the room and stops here, so the
        // saved settings below are not loaded on this pass. OnLeftRoom then restores the panels
        // and disconnects.
        if (PhotonNetwork.InRoom)//初始化離開房間選單
        {
            PhotonNetwork.LeaveRoom(true);
            return;
        }
       
    // The saved region index runs from 1 to 5, and the default of 1 selects Japan. Any other value
    // sets no flag, so Severchange leaves FixedRegion as it is.
    SeverCount = PlayerPrefs.GetInt("SeverCount", 1);
        playerCount = PlayerPrefs.GetInt("PlayerCount", 2);
        Score = PlayerPrefs.GetInt("MaxScore", 10);
        InputCount.text = (playerCount).ToString();//初始化數字
        InputScore.text = (Score).ToString();
        switch (SeverCount)
        {
            case 1:
                Jp = true;
                break; 
            case 2:
                Asia = true;
                break;
            case 3:
                Hk = true;
                break;
            case 4:
                kr = true;
                break;
            case 5:
                Au = true;
                break;
        }//初始化伺服區
        // A connection left from an earlier visit is closed, so the next button press connects
        // fresh.
        if (PhotonNetwork.IsConnected == true)
        {
            主動離線重啟遊戲 = true;
            PhotonNetwork.Disconnect();//離開遊戲
        }



    }
    public void Update()
    {
        #region Rmvoe小佛
        // Every frame re-parses both input fields and reapplies the region flags. playerCount,
        // Score and FixedRegion therefore always follow the current UI, and Severchange also saves
        // the region index each frame.
        playerCount = Playerinsert();
        Score = MaxScore();
        Severchange();
        #endregion
        #region ESC
        // One press of Escape runs the matching branch once, however long it is held.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Matching takes priority over the exit dialog. Any other state falls back to the main
            // panel.
            if (MatchMenu.active == true)
            {
                取消配對();
            }
            else if (ExitMenu.active == true)
            {
                no();
            }
            else
            {
                MainMenu.SetActive(true);
                SettingMenu.SetActive(false);
                MulitplayerMenu.SetActive(false);
                SeverMenu.SetActive(false);
                anim.SetBool("menustart", true);
            }
        }
        #endregion
    }
    public void SeverBotton()
    {
        SeverMenu.SetActive(true);
        MainMenu.SetActive(false);
    }
    /// <summary>
    /// Each region button sets its own flag and clears the other four, so only one is true.
    /// Severchange checks the flags in a fixed order and relies on this.
    /// </summary>
    public void asia()
    {
        Asia = true;
        Jp = false;
        Au = false;
        Hk = false;
        kr = false;
        SeverMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
    }
    public void jp()
    {
        Jp = true;
        Asia = false;
        Au = false;
        Hk = false;
        kr = false;
        SeverMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
    }
    public void Kr()
    {
        kr = true;
        Asia = false;
        Au = false;
        Jp = false;
        Hk = false;
        SeverMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
    }
    public void hk()
    {
        Hk = true;
        Asia = false;
        Au = false;
        Jp = false;
        kr = false;
        SeverMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
    }
    public void au()
    {
        Au = true;
        Asia = false;
        kr = false;
        Jp = false;
        Hk = false;
        SeverMenu.SetActive(false);
        MainMenu.SetActive(true);
        anim.SetBool("menustart", true);
    }
    private void Severchange()
    {
        // Flags are tested in the order Jp, Asia, Hk, kr, Au. The first true one sets FixedRegion
        // and the saved index.
        if (Jp == true)
        {
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "jp";
            SeverCount = 1;
            PlayerPrefs.SetInt("SeverCount", SeverCount);
            PlayerPrefs.Save();
        }
        else if (Asia == true)
        {
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "asia";
            SeverCount = 2;
            PlayerPrefs.SetInt("SeverCount", SeverCount);
            PlayerPrefs.Save();
        }
        else if (Hk == true)
        {
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "hk";
            SeverCount = 3;
            PlayerPrefs.SetInt("SeverCount", SeverCount);
            PlayerPrefs.Save();
        }
        else if (kr == true)
        {
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "kr";
            SeverCount = 4;
            PlayerPrefs.SetInt("SeverCount", SeverCount);
            PlayerPrefs.Save();
        }
        else if (Au == true)
        {
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "au";
            SeverCount = 5;
            PlayerPrefs.SetInt("SeverCount", SeverCount);
            PlayerPrefs.Save();
        }
        // The label follows FixedRegion itself rather than the flags. A region code not listed
        // here leaves the label text as it was.
        if (PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion == "jp")
        {
            SeverText.text = "日本";
        }
        else if (PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion == "asia")
        {
            SeverText.text = "亞洲";
        }
        else if (PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion == "hk")
        {
            SeverText.text = "香港";
        }
        else if (PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion == "kr")
        {
            SeverText.text = "韓國";
        }
        else if (PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion == "au")
        {
            SeverText.text = "澳洲";
        }
    }
   public void MultiPlayerBotton()//聯網選單連接
    {
        MulitplayerMenu.SetActive(true);
        MainMenu.SetActive(false);
        multiMenu.SetBool("MultiMenuLoad", true);
    }
    /// <summary>
    /// FireRange is read in OnConnectedToMaster, which fires only after the connection completes in
    /// a later frame. Setting the flag after the connect call therefore still takes effect.
    /// </summary>
    public void FireRangeButton()
    {
        LodingMenu.SetActive(true);
        MainMenu.SetActive(false);
        PhotonNetwork.ConnectUsingSettings();
        FireRange = true;
    }
    /// <summary>
    /// Zombie works the same way as FireRange: it is read once the connection reaches the master
    /// server.
    /// </summary>
    public void ZombieModeButton()
    {
        LodingMenu.SetActive(true);
        MainMenu.SetActive(false);
        PhotonNetwork.ConnectUsingSettings();
        Zombie = true;
    }
    public void ExitGameButton()//離開遊戲連接
    {
        Application.Quit();
    }
    public void Exit()//離開小窗
    {
        MainMenu.SetActive(false);
        ExitMenu.SetActive(true);
    }
    public void CreatName()
    {
        MainMenu.SetActive(false);
       NameMenu.SetActive(true);
    }
    public void SaveName()//改名字連接
    {      
            playerName = InputName.text;
            PlayerPrefs.SetString("PlayerName", playerName);
            PlayerPrefs.Save();
            ReName.GetComponentInChildren<Text>().text = PlayerPrefs.GetString("PlayerName");
            NameMenu.SetActive(false);
            MainMenu.SetActive(true);       
    }
    public void no()
    {
        NameMenu.SetActive(false);
        InputName.text = "";
        MainMenu.SetActive(true);
        ExitMenu.SetActive(false);
        anim.SetBool("menustart", true);
    }
    public void SettingButton()//靈敏度連接
    {
        MainMenu.SetActive(false);
        SettingMenu.SetActive(true);
    }
    #region 網路遊戲分頁
    public void TDMMatchBotton()
    { 
        // AutomaticallySyncScene lets other clients follow the master's PhotonNetwork.LoadLevel in
        // 開始遊戲. MatchBotton below runs the same steps.
        MulitplayerMenu.SetActive(false);
        MatchMenu.SetActive(true);
        PhotonNetwork.AutomaticallySyncScene = true;//相同房間同步球步
        PhotonNetwork.ConnectUsingSettings();//伺服器連線
        MatchText.text = "配對中";
    }
    public void MatchBotton()
    {
        MulitplayerMenu.SetActive(false);
        MatchMenu.SetActive(true);
        PhotonNetwork.AutomaticallySyncScene = true;//相同房間同步球步
        PhotonNetwork.ConnectUsingSettings();//伺服器連線
        MatchText.text = "配對中";
    }
    public override void OnConnectedToMaster()
    {
        Debug.Log("連線成功" +
            PhotonNetwork.CloudRegion);
        Debug.Log("Ping :" + PhotonNetwork.GetPing());
        // Zombie mode and the fire range make a room of their own, named like any other, that no
        // one else can find or join. A match joins any open room first, and creates one only in
        // OnJoinRandomFailed.
        if (Zombie || FireRange) PhotonNetwork.CreateRoom(UnityEngine.Random.Range(10000, 99999).ToString(), new RoomOptions() { IsVisible = false, IsOpen = false }, null);
        else PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Every disconnect overwrites MatchText, including the ones that Start and OnLeftRoom ask for.
    /// Only MaxCcuReached gets its own message.
    /// </summary>
    public override void OnDisconnected(DisconnectCause cause)//斷線利原因
    {
        if (cause == DisconnectCause.MaxCcuReached)
        {
            Debug.Log("伺服器爆滿了! 請稍後再試!");
            MatchText.text = "謝謝參與，目前伺服器爆滿了，請稍後再試。";
        }
        else
        {
            Debug.Log("連線失敗 原因 : " + cause.ToString());
            MatchText.text = "連線失敗，請檢察網路之後再試試看。";
        }
        
    }
    public override void OnJoinRandomFailed(short returnCode, string message)//隨機加入房間
    {
        // Random.Range with integer bounds leaves out the upper bound, so room names run from
        // 10000 to 99998.
        int randomRoomName = UnityEngine.Random.Range(10000, 99999);
        // MaxPlayers comes from Playerinsert. For example, an input of 12 is clamped to 8. Unparsable
        // text gives 0, which would be a room without limit, so it makes a room for 2, the default.
        RoomOptions roomOp = new RoomOptions() { IsVisible = true, IsOpen = true, MaxPlayers = playerCount > 0 ? playerCount : 2 };
        PhotonNetwork.CreateRoom(randomRoomName.ToString(),roomOp,null);
    }
    /// <summary>
    /// Zombie loads scene 1 and fire range loads scene 2, both through SceneManager on this client
    /// only. A match instead shows the cancel button and waits for the room to fill.
    /// </summary>
    public override void OnJoinedRoom()
    {
        刷新配對訊息();
        if (FireRange == true)
        {
            SceneManager.LoadScene(2);
        }
        if (Zombie == true)
        {
            SceneManager.LoadScene(1);
        }
        LoadCancelButton();
        // Only the master client spawns MenuPlayer, so the map is drawn once per room.
        // PhotonNetwork.Instantiate looks up the prefab by its name, so menuPlayer must be a
        // prefab Photon can find under that name.
        if (PhotonNetwork.IsMasterClient)
        {
            if (!FireRange && !Zombie)
            {
                PhotonNetwork.Instantiate(menuPlayer.name, Vector3.zero, Quaternion.identity);
            }           
        }
    }
    /// <summary>
    /// Writes the clamped values back into the fields. For example, typing 50 as the score shows 30
    /// after saving, and 30 is what gets stored.
    /// </summary>
    public void SaveCount()
    {
        InputCount.text = (Playerinsert()).ToString();
        InputScore.text = (MaxScore()).ToString();
        PlayerPrefs.SetInt("MaxScore", MaxScore());
        PlayerPrefs.SetInt("PlayerCount", Playerinsert());//存取資料

        PlayerPrefs.Save();//存取資料
    }
    public int MaxScore()
    {
        // TryParse leaves 0 when parsing fails, so an empty or non-numeric field gives 0. Only the
        // upper bound of 30 is enforced, so negative numbers pass through.
        int.TryParse(InputScore.text, out int Score);
        if (Score > 30)
        {
            Score = 30;
        }
        return Score;

    }
    public int Playerinsert()
    {
        // Works the same way as MaxScore, but with an upper bound of 8 players.
        int.TryParse(InputCount.text, out int playerCount);
        if(playerCount > 8)
        {
            playerCount = 8;
        }
        return playerCount;       
    }
    public void 刷新配對訊息()
    {
        // This runs on joining, on each player entering or leaving, and from MenuPlayer's RPC, so
        // the count stays current.
        MatchText.text = "等待對手... ( " + PhotonNetwork.CurrentRoom.PlayerCount + " / " + PhotonNetwork.CurrentRoom.MaxPlayers + " )";
        MatchText.text += "\n" + "房號" + "「" + PhotonNetwork.CurrentRoom.Name + "」" + "伺服器" + "「" + PhotonNetwork.CloudRegion + "」";
        if (RandomRoom == 3)
        {
            MapText.text = "地圖:(鬥技場)";
            MapText.enabled = true;
        }
        if (RandomRoom == 4)
        {
            MapText.text = "地圖:(戰鬥小屋)";
            MapText.enabled = true;
        }
        // Every client runs this once the room is full. Closing the room stops further joins. The
        // cancel button is hidden by scaling it to zero while it stays active, and only the master
        // client goes on to load a level inside 開始遊戲.
        if (PhotonNetwork.CurrentRoom.PlayerCount == PhotonNetwork.CurrentRoom.MaxPlayers)
        {
            PhotonNetwork.CurrentRoom.IsOpen = false;

            MatchText.text = "遊戲即將開始...";
            CancelButton.transform.localScale = Vector3.zero;
            開始遊戲();
        }
    }
    private void LoadCancelButton()
    {
        CancelButton.SetActive(true);
    }
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        刷新配對訊息();
    }
    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        刷新配對訊息();
    }
    public void 取消配對()
    {
        // Cancelling leaves the room, and OnLeftRoom then resets the panels and disconnects.
        MatchText.text = "取消配對中...";
        MapText.enabled = false;
        PhotonNetwork.LeaveRoom(true);
    }
    public override void OnLeftRoom()
    {      
        MatchMenu.SetActive(false);
        MulitplayerMenu.SetActive(false);
        MainMenu.SetActive(true);
        CancelButton.SetActive(false);
        anim.SetBool("menustart", true);
        PhotonNetwork.Disconnect();
    }
    #endregion
    #region 開始遊戲
    /// <summary>
    /// Each call adds one frame's deltaTime, for example 0.016, which is at most 3 unless Startgame
    /// was raised elsewhere. So the branch resets the counter and loads at once. The master loads
    /// build index 3 or 4 to match RandomRoom, and other clients follow through
    /// AutomaticallySyncScene. Any other RandomRoom value loads nothing.
    /// </summary>
    private void 開始遊戲()
    {
        Startgame += Time.deltaTime;
        if (Startgame <= 3)
        {
            Startgame = 0;
            if (PhotonNetwork.IsMasterClient)
            {
                if(RandomRoom == 3)
                {
                    PhotonNetwork.LoadLevel(3);
                }
                if(RandomRoom == 4)
                {
                    PhotonNetwork.LoadLevel(4);
                }
            }
        }
    }
    #endregion

}
