/*
 * Runs the match loop on each client. It spawns the local player at a networked spawn point and
 * runs a start countdown that locks weapons and movement. It watches eight score slots for the
 * first to reach MaxScore, and handles death, respawn, the win announcement and leaving the room.
 * Update polls WhoWin every frame; isend makes GameEnd start once per win, and isdead makes Reborn
 * ignore further calls while a respawn is pending. deathText is shared by the start countdown and
 * the death countdown, so if they overlap each overwrites the other's text. Leaving chains
 * LeaveRoom, then Disconnect in OnLeftRoom, then loading scene 0 in OnDisconnected.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using mp.move;
public class GameManger : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Assigned in Awake, so if several instances exist the one that woke last is the one
    /// referenced.
    /// </summary>
    public static GameManger instance;

    [SerializeField] private List<Transform> TDMAbornpoint = new List<Transform>();
    [SerializeField] private List<Transform> TDMBbornpoint = new List<Transform>();
    /// <summary>
    /// Spawn points for the first spawn and every respawn; must be non-empty, since any index into
    /// an empty list is out of range.
    /// </summary>
    [SerializeField] private List<Transform> FRAbornpoint = new List<Transform>();
    [SerializeField]GameObject player;
    [SerializeField] GameObject TDMBornList;
    [SerializeField] GameObject FRABornList;
    public MoveMentOnline move;
    public MainPanelOnline main;
    public menu menu;
    public GameObject deathcamera;

    /// <summary>
    /// True from the start of Dead until the respawn finishes; keeps Reborn from stacking respawn
    /// coroutines.
    /// </summary>
    private bool isdead;

    public Text deathText;
    /// <summary>
    /// Picks the death message in Dead, 1 to 5 inclusive.
    /// </summary>
    public int YouDead;


    public int id;
    /// <summary>
    /// Index into FRAbornpoint for the next spawn; Awake sets it from the view ID and GetRandamPos
    /// overwrites it with a random index.
    /// </summary>
    public int bornnum;

    public int playerid;

    public string playerName1, playerName2, playerName3, playerName4, playerName5, playerName6, playerName7, playerName8;

    /// <summary>
    /// Score n is announced with playerNamen when it equals MaxScore exactly, so a score that jumps
    /// past MaxScore never ends the match.
    /// </summary>
    public int player1SCORE;
    public int player2SCORE;
    public int player3SCORE;
    public int player4SCORE;
    public int player5SCORE;
    public int player6SCORE;
    public int player7SCORE;
    public int player8SCORE;

    /// <summary>
    /// Read from the PlayerPrefs key MaxScore in Awake, defaulting to 10.
    /// </summary>
    public int MaxScore;
    public int LeaveRoom;
    /// <summary>
    /// Set when GameEnd starts; WhoWin checks it so the per-frame poll starts only one GameEnd.
    /// </summary>
    public bool isend;
    public float GameStartCount;

    private void Awake()
    {
        instance = this;
        //找到控制室的ID並且把目前的ID設為控制室的ID，用來區別生點
        FRABornPoint();
        
            // Divides the view ID by 1000 and maps quotients 1 to 8 onto indices 0 to 7; a ViewID
            // of 3001 gives 3, so bornnum becomes 2. Any other quotient leaves bornnum unchanged.
            switch (move.photonView.ViewID / 1000)
            {
                case 1:
                    bornnum = 0;
                    break;
                case 2:
                    bornnum = 1;
                    break;
                case 3:
                    bornnum = 2;
                    break;
                case 4:
                    bornnum = 3;
                    break;
                case 5:
                    bornnum = 4;
                    break;
                case 6:
                    bornnum = 5;
                    break;
                case 7:
                    bornnum = 6;
                    break;
                case 8:
                    bornnum = 7;
                    break;


            }
        // The view ID must be read before this line, because the object behind move is destroyed
        // over the network here.
        PhotonNetwork.Destroy(move.gameObject);
        StartCoroutine(GameStart());
        // Loaded before the first Update, so WhoWin compares against it from the first frame.
        MaxScore = PlayerPrefs.GetInt("MaxScore",10);
    }
    /// <summary>
    /// Picks a random spawn point and stores its index in bornnum as a side effect; Dead relies on
    /// that side effect and ignores the returned Transform.
    /// </summary>
    public Transform GetRandamPos()
    {
        //數量以及隨機整數最大值為隨機出生座標的list數量
        bornnum = Random.Range(0, FRAbornpoint.Count);
        // Integer Random.Range excludes its upper bound, so for a non-empty list bornnum is always
        // a valid index.
        return FRAbornpoint[bornnum];
    }
    /// <summary>
    /// Network-instantiates the player prefab by name at FRAbornpoint[bornnum]; PUN's default
    /// prefab pool needs the prefab in a Resources folder. Each call creates a new instance and
    /// destroys none.
    /// </summary>
    void FRABornPoint()
    {
        //隨機生成到生成處可以自行更改
        var bornpoint = FRAbornpoint[bornnum];
        PhotonNetwork.Instantiate(player.name, bornpoint.position, bornpoint.rotation);

    }
    public void Start()
    {
        // Spawns another instance, at the bornnum Awake left, in addition to the one Awake
        // spawned.
        FRABornPoint();
    }

    /// <summary>
    /// Takes about six seconds: controls stay disabled through five one-second steps, are enabled
    /// with the start message, and the text hides one second later. Each step disables the controls
    /// again, so anything that enabled them mid-countdown is undone at the next step.
    /// </summary>
    IEnumerator GameStart() 
    {
            // Even a zero wait defers the first text change by at least one frame.
            yield return new WaitForSeconds(0f);
        deathText.enabled = true;
        main.weaponcontroller.enabled = false;
        main.control.enabled = false;
        deathText.text = $"5秒後開始遊戲";

        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = false;
        main.control.enabled = false;
        deathText.text = $"4秒後開始遊戲";
        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = false;
        main.control.enabled = false;
        deathText.text = $"3秒後開始遊戲";
        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = false;
        main.control.enabled = false;
        deathText.text = $"2秒後開始遊戲";
        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = false;
        main.control.enabled = false;
        deathText.text = $"1秒後開始遊戲";
        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = true;
        main.control.enabled = true;
        deathText.text = $"開始遊戲";
        yield return new WaitForSeconds(1f);
        main.weaponcontroller.enabled = true;
        main.control.enabled = true;
        deathText.enabled = false;
    }

    void Update()
    {
        WhoWin();
    }

    /// <summary>
    /// Checks slots in order 1 to 8 and acts only on the first that equals MaxScore, so a tie goes
    /// to the lowest slot; once isend is set, later frames return without starting another GameEnd.
    /// </summary>
    public void WhoWin()
    {
        if (player1SCORE == MaxScore)
        {
            if(isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }
        else if (player2SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }
        else if (player3SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
                
            } 
        }else if (player4SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }
        else if (player5SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        } 
        else if (player6SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }
        else if (player7SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }
        else if (player8SCORE == MaxScore)
        {
            if (isend == true)
            {
                return;
            }
            else
            {
                StartCoroutine(GameEnd());
            }
        }

    }
    /// <summary>
    /// Called when the local player dies; calls while a respawn is pending are ignored.
    /// </summary>
    public void Reborn()
    {
        if (isdead == true)
        {
            return;
        }
        else
        {
            StartCoroutine(Dead());

        }

    }

    /// <summary>
    /// Shows a random message for one second, counts 5 down to 1, then respawns at a random point,
    /// about six seconds in all.
    /// </summary>
    IEnumerator Dead()
    {
        // Integer Random.Range excludes 6, so exactly one of the five branches below matches.
        YouDead = Random.Range(1, 6);
        isdead = true;
        deathcamera.SetActive(true);
        deathText.enabled = true;
        if (YouDead == 1)
        {
            deathText.text = $"你死了";
        }
        if (YouDead == 2)
        {
            deathText.text = $"你被殺了";
        }
        if (YouDead == 3)
        {
            deathText.text = $"看來有人要被復仇了";
        }
        if (YouDead == 4)
        {
            deathText.text = $"歡迎來到地府";
        }
        if (YouDead == 5)
        {
            deathText.text = $"記得去復仇，兄弟";
        }
        yield return new WaitForSeconds(1f);
        deathText.text = $"5";
        yield return new WaitForSeconds(1f);
        deathText.text = $"4";
        yield return new WaitForSeconds(1f);
        deathText.text = $"3";
        yield return new WaitForSeconds(1f);
        deathText.text = $"2";
        yield return new WaitForSeconds(1f);
        deathText.text = $"1";
        yield return new WaitForSeconds(1f);
        deathText.text = $"";
        deathText.enabled = false;
        // Must run before FRABornPoint, since its only effect used here is setting bornnum.
        GetRandamPos();
        // Spawns a new networked player; earlier instances are not destroyed here.
        FRABornPoint();
        deathcamera.SetActive(false);
        isdead = false;
        // Clearing isend lets WhoWin start GameEnd again if any score still equals MaxScore.
        isend = false;
    }

    /// <summary>
    /// Announces the first slot, in the same 1 to 8 order as WhoWin, whose score equals MaxScore
    /// for five seconds, waits 20 more, then frees the cursor and returns to the main menu. If no
    /// score equals MaxScore when it starts, it only sets isend.
    /// </summary>
    IEnumerator GameEnd()
    {
        // Set before any wait so the next Update's WhoWin already sees it.
        isend = true;
        if (player1SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName1} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();
        }
        else if (player2SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName2} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player3SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName3} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player4SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName4} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player5SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName5} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player6SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName6} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player7SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName7} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();

        }
        else if (player8SCORE == MaxScore)
        {
            main.WinBoard.SetActive(true);
            main.WinText.text = $"{playerName8} Win";
            yield return new WaitForSeconds(5f);
            main.WinBoard.SetActive(false);
            main.WinText.text = $"";
            yield return new WaitForSeconds(20f);
            Cursor.lockState = CursorLockMode.None;
            main.MainMenu();
        }

    }

    /// <summary>
    /// Starts the leave sequence; OnLeftRoom and OnDisconnected complete it.
    /// </summary>
    public void 退出遊戲()
    {
        PhotonNetwork.LeaveRoom(true);
    }
    /// <summary>
    /// Runs after the room is left, whatever call left it.
    /// </summary>
    public override void OnLeftRoom()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Loads scene 0 for every disconnect cause, not only the one started by 退出遊戲.
    /// </summary>
    public override void OnDisconnected(DisconnectCause cause)
    {
        SceneManager.LoadScene(0);
    }
}
