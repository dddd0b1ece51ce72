/*
 * Drives a UI slider as an experience bar; SetMaxExp sets and fills the range, SetExp moves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class expBar : MonoBehaviour
{
    public Slider slider;
    public void SetMaxExp(float Exp)
    {
        slider.maxValue = Exp;
        slider.value = Exp;
    }
    public void SetExp(float Exp)
    {
        slider.value = Exp;
    }
}
