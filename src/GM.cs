using UnityEngine;//*****連結Unity
using Photon.Pun;//*****連結Photon.Pun

public class GM : MonoBehaviour
{
    public static GM gm;//實體
    public KeyCode forward { get; set; }//先建立一個 該實體名字
    public KeyCode backward { get; set; } //大寫名字 是拿來給class設定不影響value 
    public KeyCode right { get; set; }//無法看見和value相同*但value可改動數字
    public KeyCode left { get; set; }//必需要先取class名字跟屬性* get set 只負責屬性可看value不影響class名字

    private void Awake()
    {
        // The first GM persists across scenes and becomes gm. Later copies are also kept alive but
        // never replace gm.
        if (gm == null)
        {
            DontDestroyOnLoad(gameObject);//*****在回去上個該*** 物體不要刪掉
            gm = this;
        }
        else if(gm != this)
        {
            DontDestroyOnLoad(gameObject);//會導致settingMenu連線不到canvas
        }
        // Enum.Parse throws if a stored key name is not a KeyCode member. Defaults are W, S, D, A.
        forward = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forwardkey", "W"));//獲得資料
        backward = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("backwardkey", "S"));//必需要用到系統把值抓出來
        right = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("rightkey", "D"));//KeyCode字串轉換值
        left = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("leftkey", "A"));//System.Enum.parse(typeof(keycode) ,獲得資料,找不到值補上值)       
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
