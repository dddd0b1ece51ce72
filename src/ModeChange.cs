/*
 * Keeps menu.ModeCount and the slider in step. The slider starts at the stored count, and each
 * slider change is rounded to a whole number and written back.
 */
using mp.weapon;
using UnityEngine;
using UnityEngine.UI;

public class ModeChange : MonoBehaviour
{
    public Slider ModeSlider;
    public menu menu;
    private void Start()
    {
        ModeSlider.value = menu.ModeCount;
        ModeVaule(ModeSlider.value);
    }
    public void ModeVaule(float NewVaule)
    {
        NewVaule = Mathf.RoundToInt(NewVaule);
        menu.ModeCount = (int)NewVaule;
    }
    private void Update()
    {
       
    }
}
