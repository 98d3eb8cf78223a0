/*
 * Damage field tied to a hero's skill 2. Unlike SkillFireCoat it does not move with the hero, and
 * it removes itself once the hero's activeSkill2ActiveTimer reaches 0. Each second, it damages
 * living in-area enemies within 2 units of its own position.
 */
using System;
using UnityEngine;

public class SkillToxicFumes : MonoBehaviour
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
        // DESTROY IF SKILL IS NO LONGER ACTIVE
        if (thisHero.activeSkill2ActiveTimer <= 0)
        {
            Destroy(gameObject);
            return;
        }

        // DAMAGE CLOSE BY ENEMIES
        dmgTimer += Time.deltaTime;
        if (dmgTimer >= 1.0f)
        {
            dmgTimer = 0;
            // The list is walked from the end, so if takeDamage removes an enemy, the entries not
            // yet visited keep their indexes.
            for (int i = EnemyManager.Instance.enemyList.Count - 1; i >= 0; i--)
            {
                Enemy thisEnemy = EnemyManager.Instance.enemyList[i];
                if (thisEnemy.isInGameArea && thisEnemy.currHp > 0 && thisEnemy != null)
                {
                    if ((thisEnemy.transform.position - transform.position).magnitude <= 2.0f)
                    {
                        float dmgPercent = 0;
                        if (thisHero == HeroManager.Instance.hero12)
                        {
                            dmgPercent = 0.01f;
                        }
                        else
                        {
                            dmgPercent = 0.015f;
                        }

                        // Each tick deals 1% of max hp when the hero is hero12, else 1.5%, rounded
                        // to a whole number; 2000 max hp gives 30 at 1.5%.
                        double tickDmg = thisEnemy.maxHp * dmgPercent;
                        tickDmg = Math.Round(tickDmg, 0);
                        thisEnemy.takeDamage(tickDmg, thisHero);
                    }
                }
            }
        }
    }
}
