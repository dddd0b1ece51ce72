using UnityEngine;

/// <summary>
/// A fire-range practice target. weaponcontroller lowers hp on each hit and plays the death sound
/// once it reaches 0.
/// </summary>
public class traintarget : MonoBehaviour
{
    public float hp = 100;
}
