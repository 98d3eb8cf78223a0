/*
 * Damage aura tied to a hero's skill 2. It sits 0.5 units above the hero each frame and removes
 * itself once the hero's activeSkill2ActiveTimer reaches 0. Once a second, it deals a share of max
 * hp to each living enemy in the game area within 2 units.
 */
using System;
using UnityEngine;

public class SkillFireCoat : MonoBehaviour
{
    public Hero thisHero;
    private float dmgTimer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // FOLLOW HERO
        transform.position = thisHero.transform.position + new Vector3(0, 0.5f, 0);

        // DESTROY IF SKILL IS NO LONGER ACTIVE
        if (thisHero.activeSkill2ActiveTimer <= 0)
        {
            Destroy(gameObject);
            return;
        }

        // DAMAGE CLOSE BY ENEMIES
        dmgTimer += Time.deltaTime;
        // Reaching one second resets the timer to 0 and discards any excess, so ticks come once
        // per second or slightly slower.
        if (dmgTimer >= 1.0f)
        {
            dmgTimer = 0;
            for (int i = EnemyManager.Instance.enemyList.Count - 1; i >= 0; i--)
            {
                Enemy thisEnemy = EnemyManager.Instance.enemyList[i];
                if (thisEnemy.isInGameArea && thisEnemy.currHp > 0 && thisEnemy != null)
                {
                    if ((thisEnemy.transform.position - transform.position).magnitude <= 2.0f)
                    {
                        float dmgPercent = 0;
                        if (thisHero == HeroManager.Instance.hero15)
                        {
                            dmgPercent = 0.01f;
                        }
                        else
                        {
                            dmgPercent = 0.015f;
                        }

                        // Damage is a fixed share of the enemy's max hp: 1% when the hero is
                        // hero15, else 1.5%. With 250 max hp, 1.5% is 3.75, rounded to 4.
                        double tickDmg = thisEnemy.maxHp * dmgPercent;
                        tickDmg = Math.Round(tickDmg, 0);
                        thisEnemy.takeDamage(tickDmg, thisHero);
                    }
                }
            }
        }
    }
}
