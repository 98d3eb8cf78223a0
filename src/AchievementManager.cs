using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public string description;
	// Saved progress: the amount counted so far and the next goal.
	public double currAmt;
	public double goal;
	// Each completion multiplies the goal by goalFactor and pays reward gems.
	public double goalFactor;
	public int reward;
}

public class AchievementManager : MonoBehaviour
{
	public static AchievementManager Instance;

	// Indexed as the callers count; the other entries are counted by nothing yet.
	public List<Achievement> listAch = new List<Achievement>();

	void Awake()
	{
		Instance = this;
		if (listAch.Count == 0)
		{
			for (int i = 0; i < 25; i++)
				listAch.Add(new Achievement());
			setAch(13, "Skill levels bought", 5, 2, 10);
			setAch(15, "Techs owned", 5, 2, 10);
			setAch(16, "Gold collected", 1000, 10, 10);
			setAch(20, "Underground kills", 50, 2, 10);
			setAch(21, "Auras won", 5, 2, 10);
			setAch(23, "Badges owned", 3, 2, 10);
			setAch(24, "Raid kills", 50, 2, 10);
		}
	}

	void setAch(int i, string description, double goal, double goalFactor, int reward)
	{
		listAch[i] = new Achievement { description = description, goal = goal, goalFactor = goalFactor, reward = reward };
	}

	public void checkIfAchComplete(int i)
	{
		Achievement ach = listAch[i];
		if (ach.currAmt >= ach.goal)
		{
			GameManager.Instance.gemsAmt += ach.reward;
			NotificationsMenu.Instance.showNotif(ach.description + ": " + UIManager.Instance.convertNumberFormat(ach.goal.ToString("0")), "+" + ach.reward);
			ach.goal *= ach.goalFactor;
		}
	}
}
