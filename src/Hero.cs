using System;
using UnityEngine;

/// <summary>
/// One hero of the roster. While in the team (isActiveHero) and alive it fights by itself: a floor
/// tap order is walked first, otherwise it picks an enemy by its stance, walks into range and hits
/// it, once a second before attack speed bonuses.
/// </summary>
public class Hero : MonoBehaviour
{
    public string heroName;
    public int level;
    public double baseDps;
    // 0 melee, 1 range, 2 mage.
    public int heroType;
    // 1 to 35; scales the tech 30 bonus.
    public int tier;

    public HeroHealthBar healthBar;
    public HeroManaBar manaBar;
    public GameObject projectilePrefab;
    public GameObject skillEffectPrefab;
    public SkillFireCoat fireCoatPrefab;
    public SkillToxicFumes toxicFumesPrefab;

    // 0 nearest, 1 weakest, 2 strongest, 3 bosses first.
    public int battleStyle;
    public double currHp;
    public int currMana;
    public bool isActiveHero;
    public Vector3 targetPosition;
    public bool clickedToMove;
    public Vector3 preMiniGamePosition;
    // 0 none, 1 or 2 the skill cast whenever it can be.
    public int activeSkillAutocastNum;
    public float activeSkill1ActiveTimer;
    public float activeSkill1CooldownTimer;
    public float activeSkill2ActiveTimer;
    public float activeSkill2CooldownTimer;

    float attackTimer;
    float manaTimer;

    void Awake()
    {
        healthBar.thisHero = this;
        manaBar.thisHero = this;
    }

    void Start()
    {
        setActualUnit();
    }

    void Update()
    {
        // A dead hero's bars hide themselves after a moment.
        bool showBars = GameManager.Instance.settingsHpManaBars && isActiveHero;
        if (currHp > 0 || !showBars)
        {
            healthBar.gameObject.SetActive(showBars);
            manaBar.gameObject.SetActive(showBars);
        }

        activeSkill1ActiveTimer = Math.Max(0, activeSkill1ActiveTimer - Time.deltaTime);
        activeSkill1CooldownTimer = Math.Max(0, activeSkill1CooldownTimer - Time.deltaTime);
        activeSkill2ActiveTimer = Math.Max(0, activeSkill2ActiveTimer - Time.deltaTime);
        activeSkill2CooldownTimer = Math.Max(0, activeSkill2CooldownTimer - Time.deltaTime);

        if (!isActiveHero || currHp <= 0)
            return;

        // Mana +1 each 0.5 s, faster by tech 10 (1% a level) and, for mages, Clarity (0.5% a level).
        GameManager gm = GameManager.Instance;
        float manaTime = 0.5f / (1 + gm.tech10Lvl * 0.01f + (heroType == 2 ? gm.treeMage3Lvl * 0.005f : 0));
        manaTimer += Time.deltaTime;
        if (manaTimer >= manaTime)
        {
            manaTimer -= manaTime;
            if (currMana < getActMaxMana())
                currMana++;
        }

        // Move speed 2.5, faster by tech 11 (1% a level) and badge 17 (2% a level).
        float step = 2.5f * (1 + gm.tech11Lvl * 0.01f + gm.badge17Lvl * 0.02f) * Time.deltaTime;
        if (clickedToMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, step);
            if ((transform.position - targetPosition).magnitude < 0.01f)
                clickedToMove = false;
            return;
        }

        Enemy target = findTarget();
        if (target == null)
            return;

        if (activeSkillAutocastNum > 0)
            useSkill(activeSkillAutocastNum);

        float range = heroType == 0 ? 1f : 5f;
        if ((target.transform.position - transform.position).magnitude > range)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);
            return;
        }

        // A hit a second, faster by badge 16 (2% a level).
        float attackTime = 1f / (1 + gm.badge16Lvl * 0.02f);
        attackTimer += Time.deltaTime;
        if (attackTimer >= attackTime)
        {
            attackTimer -= attackTime;
            attack(target);
        }
    }

    Enemy findTarget()
    {
        Enemy best = null;
        foreach (Enemy enemy in EnemyManager.Instance.enemyList)
        {
            if (enemy.isInGameArea && enemy.currHp > 0 && (best == null || isBetterTarget(enemy, best)))
                best = enemy;
        }
        return best;
    }

    bool isBetterTarget(Enemy a, Enemy b)
    {
        if (battleStyle == 1 && a.currHp != b.currHp)
            return a.currHp < b.currHp;
        if (battleStyle == 2 && a.currHp != b.currHp)
            return a.currHp > b.currHp;
        if (battleStyle == 3 && a.isBoss != b.isBoss)
            return a.isBoss;
        return (a.transform.position - transform.position).magnitude < (b.transform.position - transform.position).magnitude;
    }

    void attack(Enemy target)
    {
        if (heroType != 0)
        {
            GameObject projectile = Instantiate(projectilePrefab, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
            projectile.GetComponent<Projectile>().targetPos = target.transform.position;
            // The projectile only deactivates itself on arrival.
            Destroy(projectile, 3f);
        }

        GameManager gm = GameManager.Instance;
        double dmg = getActDps(baseDps, true);
        if (target.isBoss)
            dmg *= 1 + gm.treeAll7Lvl * 0.02;

        // Base 1% plus tech 18 and, for range heroes, the tree's Mystic Aim.
        double critChance = 1 + gm.tech18Lvl * 0.5 + (heroType == 1 ? gm.treeRange3Lvl * 0.5 : 0);
        if (UnityEngine.Random.Range(0f, 100f) < critChance)
        {
            // 200% times tech 3, academia 3 and Demon Fury, as the stats table's crit damage row.
            dmg *= 2 * (1 + gm.tech3Lvl * 0.1) * (1 + AcademiaManager.Instance.listAcademia[2].totalBonus * 0.01) * (1 + gm.treeAll5Lvl * 0.1);
            SoundManager.Instance.playCrit();
        }
        else
        {
            SoundManager.Instance.playHit();
        }

        // Paralysis (melee, 0.2% a level) stuns the target for 2 s.
        if (heroType == 0 && UnityEngine.Random.Range(0f, 100f) < gm.treeMelee5Lvl * 0.2f)
            target.stunTimer = 2;
        // Heavy Blast (melee, 0.5% a level), Explosive Arrow (range) and Fatal Touch (mage, 0.2% a
        // level each) land the hit on every other enemy within 2 units of the target too.
        float areaChance = heroType == 0 ? gm.treeMelee4Lvl * 0.5f : (heroType == 1 ? gm.treeRange5Lvl : gm.treeMage5Lvl) * 0.2f;
        if (UnityEngine.Random.Range(0f, 100f) < areaChance)
        {
            foreach (Enemy enemy in EnemyManager.Instance.enemyList.ToArray())
            {
                if (enemy != target && (enemy.transform.position - target.transform.position).magnitude < 2)
                    enemy.takeDamage(dmg, this);
            }
        }
        target.takeDamage(dmg, this);
    }

    // Enemies call this. Blocks (base 1%, tech 4 0.5% and badge 10 2% a level) and, for melee,
    // Foresight's evasion (0.5% a level) stop a hit; tech 14 (1%) and badge 9 (3% a level) cut it.
    public void takeDamage(double dmg)
    {
        GameManager gm = GameManager.Instance;
        if (UnityEngine.Random.Range(0f, 100f) < 1 + gm.tech4Lvl * 0.5f + gm.badge10Lvl * 2
            || heroType == 0 && UnityEngine.Random.Range(0f, 100f) < gm.treeMelee3Lvl * 0.5f)
            return;
        currHp -= dmg * (1 - gm.tech14Lvl * 0.01 - gm.badge9Lvl * 0.03);
        if (currHp <= 0)
        {
            GameManager.Instance.numAliveHeroes--;
            stopHeroAttStuff();
            SoundManager.Instance.playDeath();
        }
    }

    public void stopHeroAttStuff()
    {
        attackTimer = 0;
        clickedToMove = false;
    }

    // Tech 30 gives 99% a level to a tier 1 hero, down to 9% at tier 30 and above.
    double tierBonus()
    {
        return Math.Max(0.09, 0.99 - (tier - 1) * 0.9 / 29);
    }

    // Commander, badges 1 and 6, Runes of Power and the shop's 3x boosts count for DPS and HP alike.
    double sharedBonus()
    {
        GameManager gm = GameManager.Instance;
        return (1 + gm.commBonus * 0.01) * (1 + gm.badge1Lvl * 2.5) * (1 + gm.badge6Lvl * 0.25) * (1 + gm.artifact1Lvl * 0.05) * gm.iap3xComboBonus * gm.iap3xDpsHpBonus;
    }

    /// <summary>
    /// DPS with the bonuses of the stats table's DPS row (commander, techs, academia, skill tree,
    /// auras, 3x) and runes; withSkills adds the running skill boosts.
    /// </summary>
    public double getActDps(double dps, bool withSkills)
    {
        GameManager gm = GameManager.Instance;
        double r = gm.tech27Lvl * 0.01;
        double tech = 1 + gm.tech1Lvl * 0.5 + gm.tech30Lvl * tierBonus()
            + (gm.tech1Lvl + gm.tech3Lvl + gm.tech19Lvl + gm.tech27Lvl) * (0.05 + r)
            + (gm.tech4Lvl + gm.tech5Lvl + gm.tech8Lvl + gm.tech10Lvl + gm.tech15Lvl + gm.tech22Lvl + gm.tech23Lvl) * (0.07 + r)
            + (gm.tech6Lvl + gm.tech21Lvl + gm.tech25Lvl + gm.tech30Lvl) * (0.1 + r);
        double tree = 1 + gm.treeAll1Lvl * 0.25 + (heroType == 0 ? gm.treeMelee1Lvl * 0.5 : heroType == 1 ? gm.treeRange1Lvl * 0.75 : gm.treeMage1Lvl * 0.5);
        dps *= sharedBonus() * tech * tree * (1 + AcademiaManager.Instance.listAcademia[0].totalBonus * 0.01) * (1 + gm.auraDmgLvl * 0.05);

        if (withSkills && activeSkill1ActiveTimer > 0)
            dps *= 2;
        if (withSkills && activeSkill2ActiveTimer > 0 && !hasPlacedSkill2())
            dps *= 3;
        return dps;
    }

    /// <summary>
    /// Max HP, ten times the DPS, with the bonuses of the stats table's HP row and runes.
    /// </summary>
    public double getActMaxHp(double dps)
    {
        GameManager gm = GameManager.Instance;
        double r = gm.tech28Lvl * 0.01;
        double tech = 1 + gm.tech2Lvl * 0.5 + gm.tech30Lvl * tierBonus()
            + (gm.tech2Lvl + gm.tech11Lvl + gm.tech16Lvl + gm.tech17Lvl + gm.tech28Lvl) * (0.05 + r)
            + (gm.tech12Lvl + gm.tech13Lvl + gm.tech14Lvl + gm.tech18Lvl + gm.tech20Lvl + gm.tech24Lvl) * (0.07 + r)
            + (gm.tech7Lvl + gm.tech26Lvl + gm.tech29Lvl) * (0.1 + r)
            + gm.tech9Lvl * (0.15 + r);
        double tree = 1 + gm.treeAll2Lvl * 0.25 + (heroType == 0 ? gm.treeMelee2Lvl * 0.75 : heroType == 1 ? gm.treeRange2Lvl * 0.5 : gm.treeMage2Lvl * 0.5);
        return dps * 10 * sharedBonus() * tech * tree * (1 + AcademiaManager.Instance.listAcademia[1].totalBonus * 0.01) * (1 + gm.auraHpLvl * 0.05);
    }

    public int getActMaxMana()
    {
        return 100;
    }

    public int getActSkillCost(int skill)
    {
        return skill == 1 ? 40 : 80;
    }

    // Skill 2 of hero15 and hero12 leaves a damaging effect instead of a boost.
    bool hasPlacedSkill2()
    {
        return this == HeroManager.Instance.hero15 || this == HeroManager.Instance.hero12;
    }

    public void useSkill(int skill)
    {
        bool ready = skill == 1 ? activeSkill1CooldownTimer <= 0 : activeSkill2CooldownTimer <= 0;
        if (!ready || currHp <= 0 || currMana < getActSkillCost(skill))
            return;

        currMana -= getActSkillCost(skill);
        // Skills last 10 s, longer by badge 13 (3% a level). Cooldowns of 30 s and 60 s, shorter by
        // tech 13 and tech 12 (1% a level) and, for mages, Holy Magics (0.5% a level).
        GameManager gm = GameManager.Instance;
        float duration = 10 * (1 + gm.badge13Lvl * 0.03f);
        float cut = heroType == 2 ? gm.treeMage4Lvl * 0.005f : 0;
        if (skill == 1)
        {
            activeSkill1ActiveTimer = duration;
            activeSkill1CooldownTimer = 30 * (1 - gm.tech13Lvl * 0.01f - cut);
            SoundManager.Instance.playSkill1();
            return;
        }

        activeSkill2ActiveTimer = duration;
        activeSkill2CooldownTimer = 60 * (1 - gm.tech12Lvl * 0.01f - cut);
        SoundManager.Instance.playSkill2();
        if (this == HeroManager.Instance.hero15)
        {
            Instantiate(fireCoatPrefab, transform.position, Quaternion.identity).thisHero = this;
        }
        else if (this == HeroManager.Instance.hero12)
        {
            Instantiate(toxicFumesPrefab, transform.position, Quaternion.identity).thisHero = this;
        }
        else if (GameManager.Instance.settingsParticleEffects)
        {
            GameObject effect = Instantiate(skillEffectPrefab, transform.position, Quaternion.identity);
            effect.GetComponent<SkillParticlesFollow>().heroToFollow = this;
            Destroy(effect, duration);
        }
    }

    // textNum 1 the title, 2 the description.
    public string getSkillTexts(int skill, int textNum)
    {
        string title;
        string desc;
        if (skill == 1)
        {
            title = new[] { "War Cry", "Eagle Eye", "Focus" }[heroType];
            desc = "Doubles this hero's DPS for 10s. Cooldown 30s.";
        }
        else if (this == HeroManager.Instance.hero15)
        {
            title = "Fire Coat";
            desc = "Burns enemies within 2 units for 1% of their max HP each second for 10s. Cooldown 60s.";
        }
        else if (this == HeroManager.Instance.hero12)
        {
            title = "Toxic Fumes";
            desc = "Leaves a cloud that poisons enemies within 2 units for 1% of their max HP each second for 10s. Cooldown 60s.";
        }
        else
        {
            title = new[] { "Berserk", "Volley", "Arcane Surge" }[heroType];
            desc = "Triples this hero's DPS for 10s. Cooldown 60s.";
        }
        return textNum == 1 ? title : desc;
    }

    // Shows hero i's normal, rare or epic unit (HeroManager.skinList1-3) by the skin settings.
    public void setActualUnit()
    {
        int i = HeroManager.Instance.heroList.IndexOf(this);
        bool rare = GameManager.Instance.settingsRareSkins;
        bool epic = GameManager.Instance.settingsEpicSkins;
        HeroManager.Instance.skinList1[i].SetActive(!rare && !epic);
        HeroManager.Instance.skinList2[i].SetActive(rare);
        HeroManager.Instance.skinList3[i].SetActive(epic);
    }

    void OnMouseUpAsButton()
    {
        if (isActiveHero)
            GameManager.Instance.selectedHero = this;
    }
}
