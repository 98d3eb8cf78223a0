using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Academia
{
	// Whole percent; comes with the saved game.
	public int totalBonus;
}

public class AcademiaManager : MonoBehaviour
{
	public static AcademiaManager Instance;

	// StatsTable reads entries 0 to 5.
	public List<Academia> listAcademia = new List<Academia>();

	void Awake()
	{
		Instance = this;
		while (listAcademia.Count < 6)
			listAcademia.Add(new Academia());
	}
}
