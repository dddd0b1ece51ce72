/*
 * Copies the owning enemy's hp every frame and disables itself once that reaches zero; TakeDamage
 * forwards hits to that enemy.
 */
using UnityEngine;

public class head : MonoBehaviour
{
    public float hp;
    public enemy enemy;

    public void Update()
    {
        hp = enemy.hp;
        if(enemy.hp <= 0)
        {
            // Disabling stops only Update; TakeDamage can still be called.
            this.enabled = false;
        }

    }
    public void TakeDamage(float damage)
    {
        enemy.StopSearch = 15f;
        enemy.GetEnemy = true;
        enemy.getHitTime = 0.5f;
        enemy.getHit = true;
        enemy.hp -= damage;
    }
}
