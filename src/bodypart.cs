using UnityEngine;

/// <summary>
/// A shootable part of an enemy, like leg and head: mirrors its enemy's hp; hits here damage and
/// alert that enemy.
/// </summary>
public abstract class bodypart : MonoBehaviour
{
    public float hp;

    public enemy enemy;
    public void Update()
    {
        hp = enemy.hp;
        if (enemy.hp <= 0)
        {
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
