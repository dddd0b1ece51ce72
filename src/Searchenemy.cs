/*
 * While a Player-tagged collider stays inside this trigger, the linked enemy is marked as having
 * found a target, and its StopSearch is reset to 15 on every physics step.
 */
using UnityEngine;

public class Searchenemy : MonoBehaviour
{
    public enemy enemy;//*****建立新的敵人
    public LayerMask mask;

    public void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Player")
        {         
            enemy.StopSearch = 15f;
            enemy.GetEnemy = true;
        }   
    }
}
