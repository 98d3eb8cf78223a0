/*
 * Creates notices on demand: showNotif instantiates notifPrefab under this object, writes desc and
 * amt into its Notification texts and records it in notifList, reached through the Instance set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationsMenu : MonoBehaviour
{
	public static NotificationsMenu Instance;

	// Shown notices; each Notification removes itself after 15 s.
	public List<GameObject> notifList = new List<GameObject>();
	public GameObject notifPrefab;

	void Awake()
	{
		Instance = this;
	}

	public void showNotif(string desc, string amt)
	{
		GameObject newNotif = Instantiate(notifPrefab, transform);
		Notification notif = newNotif.GetComponent<Notification>();
		notif.descText.text = desc;
		notif.amtText.text = amt;
		notifList.Add(newNotif);
	}
}
