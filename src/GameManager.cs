using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's state and rules: currencies, levels, settings, the wave flow, enemy strength,
/// rewards, prestige, the commander, quests and missions. DataManager saves every public int,
/// double, float, bool and string field below by name; the initializers are a new game's values.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	// Currencies (medAmt: emeralds, bpAmt: blueprints, spAmt: skill points)
	public double goldAmt, bpAmt, scrapsAmt;
	public int gemsAmt, medAmt, spAmt;

	// Progress
	public int enemyWaveNum = 1;
	public int statHighestWave = 1;
	public bool isFarmingWave;
	public bool doneTutorial;
	[NonSerialized] public int onMapNum;
	[NonSerialized] public bool prestigePause;
	[NonSerialized] public List<Hero> activeHeroes = new List<Hero>();
	[NonSerialized] public Hero selectedHero;
	[NonSerialized] public int numAliveHeroes;

	// Levels
	public int badge1Lvl, badge2Lvl, badge3Lvl, badge4Lvl, badge5Lvl, badge6Lvl, badge7Lvl, badge8Lvl, badge9Lvl, badge10Lvl, badge11Lvl, badge12Lvl,
		badge13Lvl, badge14Lvl, badge15Lvl, badge16Lvl, badge17Lvl, badge18Lvl, badge19Lvl, badge20Lvl, badge21Lvl, badge22Lvl, badge23Lvl;
	public int badge1PaidFor, badge2PaidFor, badge3PaidFor, badge4PaidFor, badge5PaidFor, badge6PaidFor, badge7PaidFor, badge8PaidFor,
		badge9PaidFor, badge10PaidFor, badge11PaidFor, badge12PaidFor, badge13PaidFor, badge14PaidFor, badge15PaidFor, badge16PaidFor,
		badge17PaidFor, badge18PaidFor, badge19PaidFor, badge20PaidFor, badge21PaidFor, badge22PaidFor, badge23PaidFor;
	public int tech1Lvl, tech2Lvl, tech3Lvl, tech4Lvl, tech5Lvl, tech6Lvl, tech7Lvl, tech8Lvl, tech9Lvl, tech10Lvl, tech11Lvl, tech12Lvl, tech13Lvl,
		tech14Lvl, tech15Lvl, tech16Lvl, tech17Lvl, tech18Lvl, tech19Lvl, tech20Lvl, tech21Lvl, tech22Lvl, tech23Lvl, tech24Lvl, tech25Lvl,
		tech26Lvl, tech27Lvl, tech28Lvl, tech29Lvl, tech30Lvl;
	public double tech1PaidFor, tech2PaidFor, tech3PaidFor, tech4PaidFor, tech5PaidFor, tech6PaidFor, tech7PaidFor, tech8PaidFor, tech9PaidFor,
		tech10PaidFor, tech11PaidFor, tech12PaidFor, tech13PaidFor, tech14PaidFor, tech15PaidFor, tech16PaidFor, tech17PaidFor, tech18PaidFor,
		tech19PaidFor, tech20PaidFor, tech21PaidFor, tech22PaidFor, tech23PaidFor, tech24PaidFor, tech25PaidFor, tech26PaidFor, tech27PaidFor,
		tech28PaidFor, tech29PaidFor, tech30PaidFor;
	public int treeAll1Lvl, treeAll2Lvl, treeAll3Lvl, treeAll4Lvl, treeAll5Lvl, treeAll6Lvl, treeAll7Lvl;
	public int treeMelee1Lvl, treeMelee2Lvl, treeMelee3Lvl, treeMelee4Lvl, treeMelee5Lvl;
	public int treeRange1Lvl, treeRange2Lvl, treeRange3Lvl, treeRange4Lvl, treeRange5Lvl;
	public int treeMage1Lvl, treeMage2Lvl, treeMage3Lvl, treeMage4Lvl, treeMage5Lvl;
	public int auraDmgLvl, auraHpLvl, auraGoldLvl;
	// Runes of Power, Wealth and Knowledge
	public int artifact1Lvl, artifact2Lvl, artifact3Lvl;
	public int tournArtLvl1, tournArtLvl2, tournArtLvl3, tournArtLvl4, tournArtLvl5, tournArtLvl6, tournArtLvl7, tournArtLvl8, tournArtLvl9;
	public int tournArtCollections;

	// Commander (commBonus in whole percent)
	public string commName = "Nobody";
	public int commLevel = 1;
	public int commCurrExp, commLastExp;
	public int commNextExp = 100;
	public float commBonus;
	public int commIcon;

	// Shop: the 3x multipliers start at 1 and triple with each purchase
	public bool iap2xGameSpeed, iap3xEmeralds, iapSkipAds, iap2xAdRewards, iapRareSkins, iapEpicSkins;
	[NonSerialized] public bool iap2xGameSpeedTemp;
	public int iap3xComboBonus = 1, iap3xDpsHpBonus = 1, iap3xGoldBonus = 1;
	public double iap3xBlueprintBonusDouble = 1;
	public int iapCelestEquipChance;

	// Settings
	public bool settings2xGameSpeed = true, settingsRareSkins, settingsEpicSkins, settingsParticleEffects = true, settingsHpManaBars = true,
		settingsCombatTexts = true, settingScientificNotation, settingsSoundFx = true, settingsBgMusic = true;
	public int settingsOnSongNum;

	// Time: the server's clock, and the last mini-game entries (read with Convert.ToDateTime)
	[NonSerialized] public DateTime currServerTime;
	public string lastPirateRaidTime = Convert.ToString(new DateTime(2000, 1, 1));
	public string lastUndergroundTime = Convert.ToString(new DateTime(2000, 1, 1));

	// Quest slots 1-6 (0: not handed out yet) and mission slot 5 (2: play The Underground,
	// 5: play a mini-game)
	public int q1Num, q2Num, q3Num, q4Num, q5Num, q6Num;
	public int q1CurrVal, q2CurrVal, q3CurrVal, q4CurrVal, q5CurrVal, q6CurrVal;
	public int m5Num = 2;
	public int m5CurrVal;

	// Enemy growth by wave (index = wave), filled as far as asked.
	List<double> growth = new List<double> { 1, 1 };

	void Awake()
	{
		Instance = this;
		DataManager.Instance.loadGameValues(this);
		currServerTime = LoginManager.Instance.serverTime;
	}

	void Start()
	{
		DataManager.Instance.loadSceneValues();
		numAliveHeroes = activeHeroes.Count;
		MusicManager.Instance.playMusic();
		showMap();
		restartWave();
		StartCoroutine(checkMiniGames());
	}

	// The mini-games' buttons show N/A, the wave needed, the time left or Play! as server time passes.
	IEnumerator checkMiniGames()
	{
		while (true) {
			TheUnderground.Instance.checkIfCanPlay();
			PirateRaid.Instance.checkIfCanPlay();
			yield return new WaitForSeconds(1);
		}
	}

	void Update()
	{
		currServerTime = currServerTime.AddSeconds(Time.unscaledDeltaTime);
		Time.timeScale = settings2xGameSpeed && (iap2xGameSpeed || iap2xGameSpeedTemp) ? 2 : 1;

		if (numAliveHeroes <= 0 && activeHeroes.Count > 0) {
			if (TheUnderground.Instance.playingMiniGame) {
				TheUnderground.Instance.endGame();
			} else if (PirateRaid.Instance.playingMiniGame) {
				PirateRaid.Instance.endGame();
			} else {
				restartWave();
			}
		}
	}

	// The progress is kept, and reaches the cloud account, when the game quits.
	void OnApplicationQuit()
	{
		DataManager.Instance.saveData(true);
	}

	/// <summary>
	/// The last enemy of a wave died: the next wave (the same one while farming).
	/// </summary>
	public void waveCleared()
	{
		if (!isFarmingWave) {
			enemyWaveNum++;
		}
		if (enemyWaveNum > statHighestWave) {
			statHighestWave = enemyWaveNum;
		}
		showMap();
		askForWave();
	}

	/// <summary>
	/// Clears the field, revives the team where it stands and asks for the current wave again.
	/// </summary>
	public void restartWave()
	{
		foreach (Enemy enemy in EnemyManager.Instance.enemyList) {
			Destroy(enemy.gameObject);
		}
		EnemyManager.Instance.enemyList.Clear();

		foreach (Hero hero in activeHeroes) {
			hero.stopHeroAttStuff();
			hero.currHp = hero.getActMaxHp(hero.baseDps);
			hero.currMana = hero.getActMaxMana();
			hero.targetPosition = hero.transform.position;
		}
		numAliveHeroes = activeHeroes.Count;
		askForWave();
	}

	// Every 10th wave is a boss, which comes after a short wait.
	void askForWave()
	{
		if (enemyWaveNum % 10 == 0) {
			EnemyManager.Instance.hellWaitTimer = 1;
			EnemyManager.Instance.needNewBoss = true;
		} else {
			EnemyManager.Instance.needNewWave = true;
		}
	}

	// A new map every 50 waves, eight maps in turn.
	void showMap()
	{
		onMapNum = ((enemyWaveNum - 1) / 50) % 8;
		for (int i = 0; i < UIManager.Instance.listMaps.Count; i++) {
			UIManager.Instance.listMaps[i].SetActive(i == onMapNum);
		}
	}

	// The steps of TheUnderground.getInitEnemyDps (Enemy.nextWaveDps) up to the wave (1 at wave 1).
	double getGrowth(int wave)
	{
		while (growth.Count <= wave) {
			growth.Add(Enemy.nextWaveDps(growth[growth.Count - 1], growth.Count - 1));
		}
		return growth[wave];
	}

	public double getActEnemyDps(bool isBoss)
	{
		return getGrowth(enemyWaveNum) * (isBoss ? 2 : 1);
	}

	public double getActEnemyHp(bool isBoss)
	{
		return getGrowth(enemyWaveNum) * (isBoss ? 100 : 10);
	}

	/// <summary>
	/// Gold of one kill: grows with the wave (the highest one reached, for estimates), times the
	/// gold bonuses of the stats table, badge 7 and the Rune of Wealth. A boss pays ten kills.
	/// </summary>
	public double getActGoldDrop(bool isBoss, bool atHighestWave)
	{
		double gold = getGrowth(atHighestWave ? statHighestWave : enemyWaveNum) * (isBoss ? 10 : 1);
		gold *= (1 + commBonus * 0.01) * (1 + badge6Lvl * 0.25) * (1 + tech16Lvl * 0.25)
			* (1 + AcademiaManager.Instance.listAcademia[3].totalBonus * 0.01) * (1 + treeAll3Lvl * 0.25) * (1 + auraGoldLvl * 0.05)
			* iap3xComboBonus * iap3xGoldBonus;
		return gold * (1 + badge7Lvl * 2.5) * (1 + artifact2Lvl * 0.05);
	}

	/// <summary>
	/// Chest chance of one kill in percent: tech 9, and Gilded for a kill by a range hero.
	/// </summary>
	public float getChestChance(bool rangeKill)
	{
		return tech9Lvl + (rangeKill ? treeRange4Lvl * 0.5f : 0);
	}

	/// <summary>
	/// A chest holds ten kills' gold, times tech 17, academia 4, Gold Rush and the Rune of Wealth.
	/// </summary>
	public double getActChestGold(bool isBoss, bool atHighestWave)
	{
		return getActGoldDrop(isBoss, atHighestWave) * 10 * (1 + tech17Lvl * 0.1)
			* (1 + AcademiaManager.Instance.listAcademia[4].totalBonus * 0.01) * (1 + treeAll4Lvl * 0.1) * (1 + artifact2Lvl * 0.02);
	}

	/// <summary>
	/// Blueprints of a prestige at this wave, times tech 15, academia 5, Rune of Wisdom, the 3x
	/// boosts, badge 3 and the Rune of Knowledge.
	/// </summary>
	public double getPrestigeGems(int wave)
	{
		double bp = Math.Floor(wave / 10.0 * Math.Pow(1.05, wave));
		bp *= (1 + tech15Lvl * 0.05) * (1 + AcademiaManager.Instance.listAcademia[5].totalBonus * 0.01) * (1 + treeAll6Lvl * 0.05)
			* iap3xComboBonus * iap3xBlueprintBonusDouble * (1 + badge3Lvl * 0.5) * (1 + artifact3Lvl * 0.02);
		return Math.Floor(bp);
	}

	/// <summary>
	/// One skill point per boss wave passed, times badge 4 and the Rune of Knowledge.
	/// </summary>
	public int getPrestigeSkillpointAmt(int wave)
	{
		return (int)(wave / 10 * (1 + badge4Lvl * 0.25) * (1 + artifact3Lvl * 0.0025));
	}

	/// <summary>
	/// Pays what PrestigePanel shows, then, behind the white fade, goes back to wave 1 (full) or to
	/// (wave - 1) * (10 + tech22Lvl)% (partial).
	/// </summary>
	public void doPrestige(bool full)
	{
		int newWave = full ? 1 : Math.Max(1, (int)((enemyWaveNum - 1) * ((10 + tech22Lvl) * 0.01f)));
		bpAmt += getPrestigeGems(enemyWaveNum);
		spAmt += getPrestigeSkillpointAmt(enemyWaveNum - 1);
		StartCoroutine(prestigeFade(newWave));
	}

	IEnumerator prestigeFade(int newWave)
	{
		prestigePause = true;
		GameObject whiteBg = UIManager.Instance.prestigeWhiteBg;
		whiteBg.SetActive(true);
		whiteBg.GetComponent<Image>().canvasRenderer.SetAlpha(0);
		whiteBg.GetComponent<Image>().CrossFadeAlpha(1, 2, false);
		SoundManager.Instance.playPrestige();
		yield return new WaitForSeconds(2);

		enemyWaveNum = newWave;
		showMap();
		restartWave();
		whiteBg.SetActive(false);
		prestigePause = false;
		DataManager.Instance.saveData(false);
	}

	/// <summary>
	/// Adds commander exp, levels up (each level needs 100 * level exp and adds 5% bonus) and shows
	/// a drifting "+N exp".
	/// </summary>
	public void addNewCommExp(int amt)
	{
		commCurrExp += amt;
		while (commCurrExp >= commNextExp) {
			commLevel++;
			commLastExp = commNextExp;
			commNextExp += 100 * commLevel;
			commBonus += 5;
			UIManager.Instance.commNotifIcon.SetActive(true);
		}

		GameObject prefab = UIManager.Instance.commExpTextPrefab;
		GameObject expText = Instantiate(prefab, prefab.transform.parent);
		expText.GetComponent<Text>().text = "+" + amt + " exp";
		expText.SetActive(true);
	}

	// Each slot's quests come in turn (1, 2, 3, 1, ...); quest n needs a count of 10 * n.
	public void getNewQuest1() { q1Num = q1Num % 3 + 1; q1CurrVal = 0; }
	public void getNewQuest2() { q2Num = q2Num % 3 + 1; q2CurrVal = 0; }
	public void getNewQuest3() { q3Num = q3Num % 3 + 1; q3CurrVal = 0; }
	public void getNewQuest4() { q4Num = q4Num % 3 + 1; q4CurrVal = 0; }
	public void getNewQuest5() { q5Num = q5Num % 3 + 1; q5CurrVal = 0; }
	public void getNewQuest6() { q6Num = q6Num % 3 + 1; q6CurrVal = 0; }

	bool questDone(int num, int currVal)
	{
		return num > 0 && currVal >= 10 * num;
	}

	/// <summary>
	/// Pays 10 gems for each finished quest and hands out that slot's next one.
	/// </summary>
	public void checkQuestStatus()
	{
		if (questDone(q1Num, q1CurrVal)) { gemsAmt += 10; getNewQuest1(); }
		if (questDone(q2Num, q2CurrVal)) { gemsAmt += 10; getNewQuest2(); }
		if (questDone(q3Num, q3CurrVal)) { gemsAmt += 10; getNewQuest3(); }
		if (questDone(q4Num, q4CurrVal)) { gemsAmt += 10; getNewQuest4(); }
		if (questDone(q5Num, q5CurrVal)) { gemsAmt += 10; getNewQuest5(); }
		if (questDone(q6Num, q6CurrVal)) { gemsAmt += 10; getNewQuest6(); }
	}

	/// <summary>
	/// Mission 2 needs one Underground play, mission 5 two mini-game plays; a finished one pays
	/// 10 gems plus badge 18 and the other one comes next.
	/// </summary>
	public void checkMissionStatus()
	{
		if (m5CurrVal >= (m5Num == 2 ? 1 : 2)) {
			gemsAmt += 10 + badge18Lvl;
			m5Num = m5Num == 2 ? 5 : 2;
			m5CurrVal = 0;
		}
	}
}
