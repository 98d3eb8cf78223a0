/*
 * Spawns enemies by cloning prefabs from per-map lists, driven from Update by two request flags
 * and by which mini-game is running. A wave request spawns ten foes at once. A boss request spawns
 * one boss after hellWaitTimer runs out. During the pirate raid, pirates trickle in every half
 * second while fewer than five enemies are listed. Before cloning, each spawner writes a startPos
 * on the chosen prefab, usually a few units inward from the spawn point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;

    public GameObject enemyParent;

    public bool needNewWave;
    public bool needNewBoss;

    /// <summary>
    /// Update reads its count to cap the pirate raid at five foes, and the overview menu sums and
    /// labels from it.
    /// </summary>
    public List<Enemy> enemyList;

    // REGULAR ENEMIES
    public List<Enemy> orcSpawnList;
    public List<Enemy> banditSpawnList;
    public List<Enemy> crystalSpawnList;
    public List<Enemy> cyclopsSpawnList;
    public List<Enemy> eskimoSpawnList;
    public List<Enemy> mayanSpawnList;
    public List<Enemy> zombieSpawnList;

    // BOSSES
    public List<Enemy> orcBossList;

    // EVIL CHEST
    public Enemy evilChest;

    // HELL BOSSES
    public Enemy hellBossMelee;
    public Enemy hellBossRange;
    public Enemy hellBossMage;

    // WAVE TIMER
    public float hellWaitTimer;

    // PIRATES
    public List<Enemy> pirateList;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Clears the request flag first, then picks the current map's list. Maps 0 and 3 share the orc
    /// list.
    /// </summary>
    void spawnNewWave()
    {
        needNewWave = false;

        List<Enemy> tempRegularList = new List<Enemy>();

        if(GameManager.Instance.onMapNum == 0)
        {
            tempRegularList = orcSpawnList;
        }
        else if(GameManager.Instance.onMapNum == 1)
        {
            tempRegularList = cyclopsSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 2)
        {
            tempRegularList = banditSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 3)
        {
            tempRegularList = orcSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 4)
        {
            tempRegularList = mayanSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 5)
        {
            tempRegularList = crystalSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 6)
        {
            tempRegularList = eskimoSpawnList;
        }
        else if (GameManager.Instance.onMapNum == 7)
        {
            tempRegularList = zombieSpawnList;
        }

        // Each wave has ten foes: indices 0–4 enter on the left and 5–9 on the right.
        for (int i = 0; i < 10; i++)
        {

            int tempRand = UnityEngine.Random.Range(0, tempRegularList.Count);
            Enemy tempEnemy = tempRegularList[tempRand];
            // The flags and the scale are written on the chosen prefab entry itself before it is
            // cloned.
            tempEnemy.isBoss = false;
            tempEnemy.isEvilChest = false;

            if(GameManager.Instance.onMapNum != 0 && GameManager.Instance.onMapNum != 3)
            {
                // Foes on maps other than 0 and 3 are drawn at 1.35 scale.
                tempEnemy.transform.localScale = new Vector3(1.35f, 1.35f, 1f);
            }

            // The integer roll 0–1000 becomes 0.0–100.0 and is compared with tech25Lvl × 0.25 as a
            // percent. At level 4 the chance is 1.0, so rolls 0–9 out of 1001 (about 1%) swap this
            // foe for the evil chest.
            float tempEvilChestRoll = UnityEngine.Random.Range(0, 1001) * 0.1f;
            float tempEvilChestChance = GameManager.Instance.tech25Lvl * 0.25f;
            if(tempEvilChestRoll < tempEvilChestChance)
            {
                tempEnemy = evilChest;
                tempEnemy.isEvilChest = true;
            }

            // X runs from 9 to 12 and Y from 2.5 to 6 before the map shifts below. The start point
            // sits 8 units inward, so a right-side foe spawning at 10.5 walks to 2.5, and a
            // mirrored left one goes from -10.5 to -2.5.
            float tempSpawnX = UnityEngine.Random.Range(90f, 120f) / 10f;
            float tempSpawnY = UnityEngine.Random.Range(25f, 60f) / 10f;

            float tempOffsetX = -8f;

            if(i < 5)
            {
                tempSpawnX = tempSpawnX * -1;
                tempOffsetX = tempOffsetX * -1;
            }

            // Maps 3 to 7 lower the spawn band by 0.5 to 1.5 units.
            if(GameManager.Instance.onMapNum == 3)
            {
                tempSpawnY = tempSpawnY - 0.5f;
            } else if (GameManager.Instance.onMapNum == 4) {
                tempSpawnY = tempSpawnY - 1f;
            }
            else if (GameManager.Instance.onMapNum == 5)
            {
                tempSpawnY = tempSpawnY - 1f;
            }
            else if (GameManager.Instance.onMapNum == 6)
            {
                tempSpawnY = tempSpawnY - 1f;
            }
            else if (GameManager.Instance.onMapNum == 7)
            {
                tempSpawnY = tempSpawnY - 1.5f;
            }

            var tempSpawnVec = new Vector3(tempSpawnX, tempSpawnY, 0f);
            var tempStartVec = new Vector3(tempSpawnX + tempOffsetX, tempSpawnY, 0f);

            tempEnemy.startPos = tempStartVec;

            Instantiate(tempEnemy, tempSpawnVec, Quaternion.identity);
        }
    }

    /// <summary>
    /// Outside the underground, the boss comes from the current map's list: the orc boss list on
    /// maps 0 and 3, and the regular foe list elsewhere, drawn at 1.85 scale. It enters from x =
    /// ±10 toward ±3 at height 4, with the side picked by a coin toss.
    /// </summary>
    void spawnNewBoss(){

        needNewBoss = false;

        Enemy tempEnemy = null;

        var tempSpawnVec = new Vector3();
        var tempStartVec = new Vector3();

        if(!TheUnderground.Instance.playingMiniGame)
        {
            List<Enemy> tempBossList = new List<Enemy>();

            if(GameManager.Instance.onMapNum == 0)
            {
                tempBossList = orcBossList;
            }
            else if(GameManager.Instance.onMapNum == 1)
            {
                tempBossList = cyclopsSpawnList;
            }
            else if(GameManager.Instance.onMapNum == 2)
            {
                tempBossList = banditSpawnList;
            }
            else if (GameManager.Instance.onMapNum == 3)
            {
                tempBossList = orcBossList;
            }
            else if (GameManager.Instance.onMapNum == 4)
            {
                tempBossList = mayanSpawnList;
            }
            else if (GameManager.Instance.onMapNum == 5)
            {
                tempBossList = crystalSpawnList;
            }
            else if (GameManager.Instance.onMapNum == 6)
            {
                tempBossList = eskimoSpawnList;
            }
            else if (GameManager.Instance.onMapNum == 7)
            {
                tempBossList = zombieSpawnList;
            }

            int tempRandEnemy = UnityEngine.Random.Range(0, tempBossList.Count);
            tempEnemy = tempBossList[tempRandEnemy];
            
            if(GameManager.Instance.onMapNum !=0 && GameManager.Instance.onMapNum != 3)
            {
                tempEnemy.transform.localScale = new Vector3(1.85f, 1.85f, 1f);
            }

            tempEnemy.isBoss = true;

            int tempRand = UnityEngine.Random.Range(0, 2);
            if (tempRand == 0)
            {
                tempSpawnVec = new Vector3(-10f, 4f, 0f);
                tempStartVec = new Vector3(-3f, 4f, 0f);
            }
            else
            {
                tempSpawnVec = new Vector3(10f, 4f, 0f);
                tempStartVec = new Vector3(3f, 4f, 0f);
            }
        }
        else
        {
            // The wave number is bumped before the parity check, so wave 1 appears at x = 5 and
            // wave 2 at x = -5. Spawn and start points match, so the boss appears in place, with
            // an optional dust puff that is destroyed after one second.
            TheUnderground.Instance.onWaveNum++;

            // Each of the three hell bosses is equally likely.
            int tempRandEnemy = UnityEngine.Random.Range(0, 3);

            if(tempRandEnemy == 0)
            {
                tempEnemy = hellBossMelee;
            } else if(tempRandEnemy == 1)
            {
                tempEnemy = hellBossRange;
            } else
            {
                tempEnemy = hellBossMage;
            }

            

            if(TheUnderground.Instance.onWaveNum % 2 == 0)
            {
                tempSpawnVec = new Vector3(-5f, 3.5f, 0f);
                tempStartVec = new Vector3(-5f, 3.5f, 0f);
            }
            else
            {
                tempSpawnVec = new Vector3(5f, 3.5f, 0f);
                tempStartVec = new Vector3(5f, 3.5f, 0f);
            }

            if (GameManager.Instance.settingsParticleEffects)
            {
                var particles = Instantiate(UIManager.Instance.particlesDustPoof);
                particles.transform.position = tempSpawnVec + new Vector3(0f, 0.5f, 0f);
                particles.transform.SetParent(UIManager.Instance.particlesParent.transform);
                Destroy(particles, 1f);
            }
        }

        tempEnemy.startPos = tempStartVec;

        Instantiate(tempEnemy, tempSpawnVec, Quaternion.identity);
    }

    // Update is called once per frame
    float refreshTimer;
    void Update()
    {
        // During the pirate raid the request flags are ignored. After hellWaitTimer runs out, one
        // pirate is added every 0.5 s while fewer than five enemies are listed, and each pirate
        // counts as a new wave.
        if (PirateRaid.Instance.playingMiniGame)
        {
            if (hellWaitTimer > 0)
            {
                hellWaitTimer -= Time.deltaTime;
            }
            else
            {
                refreshTimer += Time.deltaTime;
                if (refreshTimer >= 0.5f)
                {
                    refreshTimer = 0f;
                    if (enemyList.Count < 5)
                    {
                        PirateRaid.Instance.onWaveNum++;

                        Enemy tempEnemy = null;

                        int tempRandEnemy = UnityEngine.Random.Range(0, pirateList.Count);
                        tempEnemy = pirateList[tempRandEnemy];

                        // Pirates use a slightly wider band (x 9.5–12.5, y 2–5) and pick a side by
                        // coin toss, again starting 8 units inward.
                        float tempSpawnX = UnityEngine.Random.Range(95f, 125f) / 10f;
                        float tempSpawnY = UnityEngine.Random.Range(20f, 50f) / 10f;

                        float tempOffsetX = -8f;

                        int tempRand = UnityEngine.Random.Range(0, 2);

                        if (tempRand == 0)
                        {
                            tempSpawnX = tempSpawnX * -1;
                            tempOffsetX = tempOffsetX * -1;
                        }

                        var tempSpawnVec = new Vector3(tempSpawnX, tempSpawnY, 0f);
                        var tempStartVec = new Vector3(tempSpawnX + tempOffsetX, tempSpawnY, 0f);

                        tempEnemy.startPos = tempStartVec;

                        Instantiate(tempEnemy, tempSpawnVec, Quaternion.identity);
                    }
                }
            }
        }
        else
        {
            // A wave request is served before a boss request, and a boss waits for hellWaitTimer
            // to run out. Each spawn method clears its own flag, so each request spawns once.
            if (needNewWave)
            {
                spawnNewWave();
            }
            else if (needNewBoss)
            {
                if (hellWaitTimer > 0)
                {
                    hellWaitTimer -= Time.deltaTime;
                }
                else
                {
                    spawnNewBoss();
                }
            }
        }
    }
}
