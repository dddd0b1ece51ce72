/*
 * Drives two sensitivity sliders, hip-fire and aim-down-sights, which feed both player scripts and
 * persist in PlayerPrefs. Start restores the saved values, 15 and 7 by default, and runs both
 * handlers once, so the labels and players match before any slider moves.
 */
using offline.move;
using UnityEngine;
using UnityEngine.UI;
using mp.move;

public class SenstivtyOnline : MonoBehaviour
{
    //值
    [SerializeField] private playerControl Player;
    [SerializeField] private MoveMent player;
    //Text
    [SerializeField] private Text SensVaule;
    [SerializeField] private Text ADSSensVaule;

    //slider
    [SerializeField] public Slider SensSlider;
    [SerializeField] public Slider ADSSensSlider;
    void Start()
    {
        SensSlider.value = PlayerPrefs.GetInt("Senstivity", 15);
        ADSSensSlider.value = PlayerPrefs.GetInt("ADSsens", 7);
        SenstivityVaule(PlayerPrefs.GetInt("Senstivity", 15));
        ADSSenstivityVaule(PlayerPrefs.GetInt("ADSsens", 7));
    }
    public void SenstivityVaule(float NewVaule)//靈敏度
    {
        // A slider value of 12.6 becomes 13. That whole number then goes to the label, both player
        // scripts and PlayerPrefs.
        NewVaule = Mathf.RoundToInt(NewVaule);//四捨五入到整數
        SensVaule.text = "腰射靈敏度: " + ((int)NewVaule).ToString();
        Player.MouseSens = (int)NewVaule;//餵value給PLAYER
        player.mouseSenstivity = (int)NewVaule;//餵value給PLAYER2
        PlayerPrefs.SetInt("Senstivity", Player.MouseSens);//儲存資料
        PlayerPrefs.SetInt("Senstivity", player.mouseSenstivity);//儲存資料 
        // Save writes to disk right away rather than waiting for a normal quit.
        PlayerPrefs.Save();//存取資料        
    }
    public void ADSSenstivityVaule(float NewVaule)//靈敏度
    {
        // This mirrors the hip-fire handler, using the key "ADSsens" and the ADSSens fields.
        NewVaule = Mathf.RoundToInt(NewVaule);//四捨五入到整數
        ADSSensVaule.text = "開鏡靈敏度: " + ((int)NewVaule).ToString();
        Player.ADSSens = (int)NewVaule;
        player.ADSSens = (int)NewVaule;
        PlayerPrefs.SetInt("ADSsens", Player.ADSSens);//儲存資料
        PlayerPrefs.SetInt("ADSsens", player.ADSSens);//儲存資料
        PlayerPrefs.Save();//存取資料        
    }

}
