using System;
using UnityEngine;

/// <summary>
/// One foe. Walks from its spawn point to startPos, then hits the nearest living hero of the team
/// once a second; on death it pays out and hands on to the wave or mini-game flow.
/// </summary>
public class Enemy : MonoBehaviour
{
    public double currHp;
    public double maxHp;
    public double dps;
    public bool isBoss;
    public bool isEvilChest;
    // Underground bosses: 0 pays the damage aura, 1 the health aura, 2 the gold aura.
    public int type;
    public bool isInGameArea;
    public Vector3 startPos;
    public SpriteRenderer spriteRender0;
    // Set by a hero's Paralysis: while above 0 the enemy neither walks nor attacks.
    public float stunTimer;

    float moveSpeed = 3f;
    float attackTimer;

    // Awake runs at once on each spawned copy, so a field cleared in the same frame takes it along.
    void Awake()
    {
        EnemyManager.Instance.enemyList.Add(this);

        if (TheUnderground.Instance.playingMiniGame)
        {
            dps = TheUnderground.Instance.enemyDps;
            TheUnderground.Instance.enemyDps = nextWaveDps(dps, TheUnderground.Instance.onWaveNum);
            maxHp = dps * 30;
        }
        else if (PirateRaid.Instance.playingMiniGame)
        {
            dps = PirateRaid.Instance.enemyDps;
            PirateRaid.Instance.enemyDps = nextWaveDps(dps, PirateRaid.Instance.onWaveNum);
            maxHp = dps * 10;
        }
        else
        {
            dps = GameManager.Instance.getActEnemyDps(isBoss);
            maxHp = GameManager.Instance.getActEnemyHp(isBoss);
        }
        currHp = maxHp;
        EnemyOverviewMenu.Instance.updAggHp();

        GameObject bar = UIManager.Instance.getPoolObject(UIManager.Instance.poolEnemyHealthBars);
        if (bar != null)
        {
            bar.GetComponent<EnemyHealthBar>().thisEnemy = this;
            bar.SetActive(true);
        }

        if (isBoss)
            SoundManager.Instance.playBoss();
    }

    // One step of the enemy DPS curve, as in TheUnderground.getInitEnemyDps: the wave's float
    // multiplier, rounded, +1 when it stalls. GameManager's wave growth and the mini-games use it.
    public static double nextWaveDps(double dps, int wave)
    {
        float mult;
        if (wave > 2000)
            mult = wave % 25 == 0 ? 1.7f : 1.155f;
        else if (wave > 1000)
            mult = wave % 25 == 0 ? 1.65f : 1.14f;
        else if (wave > 500)
            mult = wave % 25 == 0 ? 1.675f : 1.145f;
        else if (wave > 200)
            mult = wave % 25 == 0 ? 1.7f : 1.15f;
        else if (wave > 50)
            mult = wave % 25 == 0 ? 1.725f : 1.155f;
        else
            mult = wave % 50 == 0 ? 1.75f : 1.16f;

        double next = Math.Round(dps * mult);
        return next == dps ? dps + 1 : next;
    }

    void Update()
    {
        stunTimer = Math.Max(0, stunTimer - Time.deltaTime);
        if (currHp <= 0 || stunTimer > 0)
            return;

        if (!isInGameArea)
        {
            transform.position = Vector3.MoveTowards(transform.position, startPos, moveSpeed * Time.deltaTime);
            if ((transform.position - startPos).magnitude < 0.01f)
                isInGameArea = true;
            return;
        }

        attackTimer += Time.deltaTime;
        if (attackTimer < 1f)
            return;
        attackTimer = 0;

        Hero target = null;
        foreach (Hero hero in GameManager.Instance.activeHeroes)
        {
            if (hero.currHp > 0 && (target == null || (hero.transform.position - transform.position).magnitude < (target.transform.position - transform.position).magnitude))
                target = hero;
        }
        if (target != null)
            target.takeDamage(dps);
    }

    public void takeDamage(double dmg, Hero fromHero)
    {
        currHp -= dmg;
        if (currHp <= 0)
            die(fromHero);
    }

    void die(Hero killer)
    {
        EnemyManager.Instance.enemyList.Remove(this);
        SoundManager.Instance.playDeath();

        if (TheUnderground.Instance.playingMiniGame)
        {
            if (type == 0)
                TheUnderground.Instance.rewardDmgAura++;
            else if (type == 1)
                TheUnderground.Instance.rewardHpAura++;
            else
                TheUnderground.Instance.rewardGoldAura++;

            EnemyManager.Instance.hellWaitTimer = 1f;
            EnemyManager.Instance.needNewBoss = true;
        }
        else if (PirateRaid.Instance.playingMiniGame)
        {
            int rune = UnityEngine.Random.Range(0, 3);
            if (rune == 0)
                PirateRaid.Instance.rewardRune1++;
            else if (rune == 1)
                PirateRaid.Instance.rewardRune2++;
            else
                PirateRaid.Instance.rewardRune3++;
        }
        else
        {
            if (isEvilChest)
            {
                for (int i = 0; i < 5; i++)
                    dropChest(new Vector3((i - 2) * 0.5f, 0, 0));
            }
            else if (UnityEngine.Random.Range(0f, 100f) < GameManager.Instance.getChestChance(killer != null && killer.heroType == 1))
            {
                dropChest(Vector3.zero);
            }
            else
            {
                // Three coins fly out; only the middle one pays.
                for (int i = 0; i < 3; i++)
                {
                    GameObject obj = UIManager.Instance.getPoolObject(UIManager.Instance.poolCoinDrops);
                    if (obj == null)
                        break;
                    CoinDrop coin = obj.GetComponent<CoinDrop>();
                    coin.coinNum = i;
                    // Tech 8 gives a 0.5% a level chance of double gold.
                    coin.coinAmt = i == 1 ? GameManager.Instance.getActGoldDrop(isBoss, false) * (UnityEngine.Random.Range(0f, 100f) < GameManager.Instance.tech8Lvl * 0.5f ? 2 : 1) : 0;
                    coin.fromEnemy = this;
                    coin.isBoss = isBoss;
                    obj.transform.position = transform.position;
                    obj.SetActive(true);
                }
            }

            // Badges 5 and 14 add commander exp to every kill.
            GameManager.Instance.addNewCommExp((isBoss ? 5 : 1) + GameManager.Instance.badge5Lvl + GameManager.Instance.badge14Lvl);

            if (EnemyManager.Instance.enemyList.Count == 0)
                GameManager.Instance.waveCleared();
        }

        // Kept a moment so its health bar shows empty and the drops read its sorting layer.
        Destroy(gameObject, 0.5f);
    }

    void dropChest(Vector3 offset)
    {
        GameObject obj = UIManager.Instance.getPoolObject(UIManager.Instance.poolGoldChests);
        if (obj == null)
            return;
        GoldChest chest = obj.GetComponent<GoldChest>();
        chest.isBoss = isBoss;
        chest.coinAmt = GameManager.Instance.getActChestGold(isBoss, false);
        chest.fromEnemy = this;
        obj.transform.position = transform.position + offset;
        obj.SetActive(true);
    }
}
