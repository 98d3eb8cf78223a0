/*
 * Turns a click on this object's collider into a move order for the selected hero, unless the
 * pointer is over a UI element; a hero with currHp of zero or below stays put.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Floor : MonoBehaviour
{
    void Awake()
	{
        
    }

    void Start()
    {

    }

    void OnMouseUpAsButton ()
    {
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector3 cameraPos = Camera.main.transform.position;
		// The z is taken from the camera so the ray below starts at camera depth and points along
		// +z.
		mousePos.z = cameraPos.z;

		Ray ray = new Ray (mousePos, new Vector3 (0, 0, 1));

		var hit = Physics2D.GetRayIntersection(ray);
		if (IsPointerOverUIObject()) {
			return;
		}

		Debug.Log("touched floor at ("+mousePos.x+", "+mousePos.y+")");

		// Both checks are needed: with no selected hero nothing happens.
		if (GameManager.Instance.selectedHero != null && GameManager.Instance.selectedHero.currHp > 0)
        {
            GameManager.Instance.selectedHero.stopHeroAttStuff ();
            GameManager.Instance.selectedHero.targetPosition = new Vector3 (mousePos.x, mousePos.y);
            GameManager.Instance.selectedHero.clickedToMove = true;
        }
    }

    /// <summary>
    /// Returns true when the EventSystem raycast finds any UI element under the mouse position.
    /// </summary>
    private bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);

        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
	}

    void Update()
    {
        
    }
}
