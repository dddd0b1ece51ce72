/*
 * Passes hits on this part to its owning enemy, and damages enemy.player by enemy.damage whenever
 * a collider tagged Player enters the trigger.
 */
using UnityEngine;

public class hand : MonoBehaviour
{
    public enemy enemy;
    public void TakeDamage(float damage) 
    {
        enemy.StopSearch = 15f;
        enemy.GetEnemy = true;
        enemy.getHitTime = 0.5f;
        enemy.getHit = true;
        enemy.hp -= damage;
    }

    public void OnTriggerEnter(Collider other)
    {
        
        if (other.transform.tag == "Player")
        {
            enemy.player.TakeDamage(enemy.damage);
        }
    }

}
