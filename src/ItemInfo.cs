/*
 * Defines a ScriptableObject asset type that holds only an item name.
 */
using UnityEngine;

public class ItemInfo : ScriptableObject
{
    public string ItemName;
}
