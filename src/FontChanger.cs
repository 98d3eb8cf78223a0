/*
 * On Awake, sets every bold Arial Text found by FindObjectsOfTypeAll to fontArialBold.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontChanger : MonoBehaviour
{
	public Font fontArialBold;
	void Awake()
	{
        foreach (Text obj in Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[])
		{
			if (obj.font.name == "Arial"&& obj.fontStyle == FontStyle.Bold)
			{
				obj.font = fontArialBold;
			}
		}
	}
}
