/*
 * Destroys a thrown object when it enters a delete zone or is touched by the blade; through the
 * GameManager singleton, a blade hit costs a life for objects whose name contains "FruitBoom" and
 * adds 5 points for everything else.
 */
using UnityEngine;

public class FruitController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("DeleteZone"))
        {
            Destroy(gameObject);
        }
        if (collision.CompareTag("Blade"))
        {
            // Call GameManager function to plus and minus score
            if (name.Contains("FruitBoom"))
            {
                GameManager.Instance.LoseLife();
                Destroy(gameObject);
            }
            else
            {
                GameManager.Instance.AddScore(5);
                Destroy(gameObject);
            }                    
        }
    }
}
