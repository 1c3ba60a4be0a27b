/*
 * Editor helper that gives the attached Ball a launch velocity aimed at a point distance units to
 * its right while clearing the net point, using project gravity and a ground height.
 */
using UnityEngine;

public class ThrowController : MonoBehaviour
{
    [Range(0.1f, 20f)]
    [SerializeField] private float distance = 0.1f;
    [SerializeField] private Vector2 netPosition = new Vector2(0.02f, 0.32f);
    [SerializeField] private float groundPosition = -1.9f;

    [ContextMenu("Recalculate")]
    public void Recalculate()
    {
        ObliqueProjectionCalculator oblique = new ObliqueProjectionCalculator(Physics2D.gravity.y, groundPosition);

        // The target is level with the ball, offset only horizontally by distance.
        Vector2 velocity = oblique.CalculateInitialVelocity(transform.position,
            transform.position + new Vector3(distance, 0f, 0f), netPosition);

        GetComponent<Ball>().SetVelocity(velocity);
    }

    void OnDrawGizmosSelected()
    {
        // The gizmo marks the target x with a cyan line running 5 units above and below it.
        Vector3 targetPosition = transform.position + Vector3.right * distance;

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(targetPosition + Vector3.up * 5f, targetPosition + Vector3.down * 5f);
    }

}
