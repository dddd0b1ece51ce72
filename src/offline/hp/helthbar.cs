/*
 * Drives a UI Slider as a health bar: SetMaxHealth sets the slider's range and fills it
 * completely, and SetHealth then moves the fill.
 */
using offline.hp;
using offline.weapon;
using UnityEngine;
using UnityEngine.UI;


namespace offline.hp
{
    public class helthbar: MonoBehaviour
    {
        public Slider slider;                  //Slider條

        public void SetMaxHealth(float health)//最大健康度
        {
            slider.maxValue = health;
            slider.value = health;
        }

        public void SetHealth(float health)//顯示健康度
        {
            slider.value = health;
        }

    }
}
