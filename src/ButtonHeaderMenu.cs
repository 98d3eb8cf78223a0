/*
 * Makes a header button switch tabs among its siblings and optionally pulse for attention. The
 * parent's first half of children are buttons and the second half their pages, paired by position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonHeaderMenu : MonoBehaviour
{
	private GameObject thisParent;
	private GameObject thisButton;

	public bool shouldBlink;
	private float blinkTimer;

	private Vector2 startSize;


	void Start()
	{
		thisParent = transform.parent.gameObject;
		thisButton = gameObject;

		thisButton.transform.GetComponent<Button>().onClick.AddListener(clickedThis);
		startSize = gameObject.GetComponent<RectTransform>().sizeDelta;
	}

	/// <summary>
	/// Example: with 6 children, clicking child 1 sets index to 4, so child 4 is shown and 3 and 5
	/// hidden; buttons come before pages, so index is set in time.
	/// </summary>
	void clickedThis()
	{
		int numTotalChildren = thisParent.transform.childCount;
		int index = 0;

		for (int i = 0; i < numTotalChildren; i++)
		{
			GameObject thisChildGO = thisParent.transform.GetChild(i).gameObject;

			if (i < numTotalChildren/2)
			{
				if (thisChildGO != thisButton)
				{
					continue;
				}
				else
				{
					index = i + (numTotalChildren/2);
				}
			}
			else
			{
				if (i == index)
				{
					//turn on
					thisChildGO.SetActive(true);

				}
				else
				{
					//turn off
					thisChildGO.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Once a second the button swaps between UIManager.colorGreen at its original size and a
	/// larger Color.green; UIManager.colorCyan stops blinking and restores the size.
	/// </summary>
	void Update()
	{
		if (shouldBlink)
		{
			blinkTimer += Time.deltaTime;

			if (blinkTimer >= 1)
			{
				blinkTimer = 0;

				if (gameObject.GetComponent<Image> ().color == UIManager.colorCyan)
				{
					shouldBlink = false;
					gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (startSize.x, startSize.y);
				} 
				else if (gameObject.GetComponent<Image> ().color == UIManager.colorGreen)
				{
					gameObject.GetComponent<Image> ().color = Color.green;
					gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (startSize.x + 6f, startSize.y + 4f);
				}
				else if (gameObject.GetComponent<Image> ().color == Color.green)
				{
					gameObject.GetComponent<Image> ().color = UIManager.colorGreen;
					gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (startSize.x, startSize.y);
				}
			}
		}
	}
}
