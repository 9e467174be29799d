/*
 * Follows the mouse with a blade while the left button is held, and keeps its trigger collider and
 * trail switched on only during that drag; Start turns both off, and Update steps through press,
 * drag and release each frame.
 */
using UnityEngine;

public class BladeController : MonoBehaviour
{
    private bool isCutting;
    public Collider2D bladeCollider;
    public TrailRenderer trailRenderer;

    void Start()
    {
        isCutting = false;

        bladeCollider.enabled = false;
        trailRenderer.enabled = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) // Left mouse button pressed
        {
            isCutting = true;
            bladeCollider.enabled = true;
            trailRenderer.enabled = true;

            // Going through a Vector2 drops the camera's z, so the blade sits on the z = 0 plane.
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePosition;

            // Cleared after the jump, so the trail draws no streak from where the last drag ended.
            trailRenderer.Clear();
        }
        else if (Input.GetMouseButtonUp(0)) // Left mouse button released
        {
            isCutting = false;
            bladeCollider.enabled = false;
            trailRenderer.enabled = false;
        }
        else if (isCutting)
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePosition;
        }
    }
}
