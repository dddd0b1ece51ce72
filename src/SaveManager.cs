/*
 * Keeps one SaveData in a lazily created singleton and stores it in PlayerPrefs as JSON under a
 * single key. Load fills 主資料 from that key, or starts fresh with money 0, and Save writes it back.
 */
using UnityEngine;
using mp.weapon;
public class SaveManager 
{
    static SaveManager _instance;
    public static SaveManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveManager();
            }
            return _instance;
        }
    }
    public SaveData 主資料;
    public void Load()
    {
        // "X" stands for a missing key, since stored JSON text never equals it.
        string json = PlayerPrefs.GetString("GAME_DATA", "X");
        if (json != "X")
        {
            主資料 = JsonUtility.FromJson<SaveData>(json);//JsonUtility.FromJson ==反序列化
        }
        else
        {
            主資料 = new SaveData();
            主資料.money = 0;
        }
    }
    public void Save()
    {
       string json = JsonUtility.ToJson(主資料, true);//true可換行 json只能存取public
        Debug.Log(json);
        PlayerPrefs.SetString("GAME_DATA", json);
    }
}
[System.Serializable]
public struct SaveData
{
    /// <summary>
    /// The backing field is private but marked SerializeField, so JsonUtility still writes and
    /// reads it.
    /// </summary>
    [SerializeField] private int _money;
    public System.Action Act_MoneyChange;
    public int money
    {
        set
        {
            // Each assignment to money invokes Act_MoneyChange, so any handlers hooked to this
            // copy hear about every change.
            _money = value;
            Act_MoneyChange?.Invoke();//觸發
        }
        get { return _money; }
    }
}
