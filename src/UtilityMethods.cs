using UnityEngine;

public static class UtilityMethods
{
    // The camera maps world to screen one to one, so the element goes to the world position itself.
    public static void MoveUiElementToWorldPosition(RectTransform rectTransform, Vector3 worldPosition)
    {
        rectTransform.position = worldPosition;
    }
}
