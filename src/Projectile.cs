/*
 * Moves the object toward targetPos at 8 units per second and deactivates it once it is within
 * 0.35 units.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Vector3 targetPos;
    public bool isKnife;

    float moveAmt;
    float moveSpeed = 8f;

    private void Update()
    {
        // Faces the object by a ±90° z rotation toward whichever side the target lies on,
        // recomputed every frame.
        if (transform.position.x < targetPos.x)
            transform.rotation = Quaternion.Euler(0, 0, 90);
        else
            transform.rotation = Quaternion.Euler(0, 0, -90);

        if ((targetPos - transform.position).magnitude > 0.35f)
        {
            moveAmt = moveSpeed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, targetPos, moveAmt);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
