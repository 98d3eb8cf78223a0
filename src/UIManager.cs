using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public static UIManager Instance;

	// colorGreen differs from Color.green: ButtonHeaderMenu blinks between the two.
	public static Color colorCyan = new Color(0f, 0.8f, 0.9f);
	public static Color colorGreen = new Color(0.25f, 0.7f, 0.25f);
	public static Color colorYellow = new Color(1f, 0.85f, 0.1f);
	static Color colorGrey = new Color(0.5f, 0.5f, 0.5f);

	public GameObject blackbg;
	// Panels opened over blackbg; closeBlackBg hides them all.
	public List<GameObject> popupPanels;
	public GameObject updateCommPanel;
	public GameObject commNotifIcon;
	public GameObject heroSkinsPanel;
	public Button heroMenuButton;
	public GameObject prestigeWhiteBg;
	public GameObject selectedHeroMenu;
	// The eight maps, by GameManager.onMapNum.
	public List<GameObject> listMaps;
	// By GameManager.commIcon.
	public List<Sprite> commIcons;
	public List<string> commIconNames;
	public GameObject particlesDustPoof;
	public GameObject particlesParent;
	public GameObject commExpTextPrefab;

	public List<GameObject> poolGoldText;
	public List<GameObject> poolGoldDropParticles;
	public List<GameObject> poolChestDropParticles;
	public List<GameObject> poolCoinDrops;
	public List<GameObject> poolGoldChests;
	public List<GameObject> poolEnemyHealthBars;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		selectedHeroMenu.SetActive(GameManager.Instance.selectedHero != null);
	}

	// The first inactive object of the pool, or null when all are in use.
	public GameObject getPoolObject(List<GameObject> pool)
	{
		foreach (GameObject obj in pool)
		{
			if (!obj.activeSelf)
				return obj;
		}
		return null;
	}

	public void closeBlackBg()
	{
		blackbg.SetActive(false);
		foreach (GameObject panel in popupPanels)
			panel.SetActive(false);
	}

	// colour is "green", "grey" or "yellow"; the last argument changes nothing.
	public void changeButtonColorV2(GameObject button, string colour, bool unused = false)
	{
		Image image = button.GetComponent<Image>();
		if (colour == "green")
			image.color = colorGreen;
		else if (colour == "grey")
			image.color = colorGrey;
		else if (colour == "yellow")
			image.color = colorYellow;
	}

	// A whole number as the player reads it: below 1000 as is, then two decimals (cut, not
	// rounded) with K, M, B, T, aa, ab, ... or, with scientific notation on, like 1.23e6.
	public string convertNumberFormat(string wholeNumber)
	{
		double num = double.Parse(wholeNumber, CultureInfo.InvariantCulture);
		string digits = System.Math.Abs(num).ToString("0", CultureInfo.InvariantCulture);
		if (digits.Length <= 3)
			return num.ToString("0", CultureInfo.InvariantCulture);

		string sign = num < 0 ? "-" : "";
		int exp = digits.Length - 1;
		if (GameManager.Instance.settingScientificNotation)
			return sign + digits[0] + "." + digits.Substring(1, 2) + "e" + exp;

		int group = exp / 3;
		int lead = digits.Length - group * 3;
		string suffix;
		if (group <= 4)
			suffix = " KMBT"[group].ToString();
		else
			suffix = "" + (char)('a' + (group - 5) / 26) + (char)('a' + (group - 5) % 26);
		return sign + digits.Substring(0, lead) + "." + digits.Substring(lead, 2) + suffix;
	}
}
