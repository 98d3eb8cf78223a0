using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
	public Text descText;
	public Text amtText;
	public Image bonusIcon;
	private float visibleTimer;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		visibleTimer += Time.deltaTime;
		if (visibleTimer >= 15f)
		{
			visibleTimer = 0f;
			// Removing from the menu's list before Destroy keeps that list from holding a
			// destroyed object.
			NotificationsMenu.Instance.notifList.Remove(gameObject);
			Destroy(gameObject);
		}
	}
}
