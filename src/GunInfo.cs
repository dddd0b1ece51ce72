/*
 * Adds a Fps/NewGun entry to the asset Create menu; it adds nothing to ItemInfo.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Fps/NewGun")]
public class GunInfo : ItemInfo
{
}
