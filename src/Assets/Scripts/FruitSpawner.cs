/*
 * Throws objects from the prefab list in a loop until isSpawnFruit is cleared, which GameManager
 * does on a win or loss. Each round waits a random delay, picks one of three outcomes from a
 * single random roll, and gives the new objects an upward impulse and a random spin. The list is
 * treated as ordinary entries followed by one special last entry that is never used in the triple
 * throw.
 */
using UnityEngine;
using System.Collections;

public class FruitSpawner : MonoBehaviour
{
    public GameObject[] fruitPrefabs;
    public Transform spawnPoint;
    public Transform spawnPoint2;
    public Transform spawnPoint3;
    public float minDelay = 1f;
    public float maxDelay = 2f;
    public float launchForce = 10f;
    public bool isSpawnFruit;

    void Start()
    {
        isSpawnFruit = true;
        StartCoroutine(SpawnFruits());
    }

    IEnumerator SpawnFruits()
    {
        while (isSpawnFruit)
        {
            float delay = Random.Range(minDelay, maxDelay);
            yield return new WaitForSeconds(delay);

            // Checked again after the wait, so nothing spawns if the game ended during the delay.
            if (isSpawnFruit) {
                // Truong hop: roll random fruit
                int randomIndex = 0;
                float randomValue = Random.value;

                // One roll picks the band: for example, 0.5 gives a regular entry, 0.8 gives the
                // last prefab, and 0.9 falls through to -1, the triple throw.
                if (randomValue < 0.70f)
                {
                    // 70% chance to select randomly among all objects except the last one
                    randomIndex = Random.Range(0, fruitPrefabs.Length-1);
                } else if ( randomValue < 0.85f && randomValue >= 0.7f)
                {
                    // 15% chance to select the last object
                    randomIndex = fruitPrefabs.Length - 1;
                } else
                {
                    randomIndex = -1;
                }

                // Neu roll duoc fruit
                if (randomIndex == -1)//Truong hop: roll random 3 fruit
                {
                    // The integer Range excludes its upper bound, so with 5 prefabs this gives 0
                    // to 3, and all three spawn points get the same prefab.
                    randomIndex = Random.Range(0, fruitPrefabs.Length - 1);                   
                    GameObject fruit = Instantiate(fruitPrefabs[randomIndex], spawnPoint.position, Quaternion.identity);
                    GameObject fruit2 = Instantiate(fruitPrefabs[randomIndex], spawnPoint2.position, Quaternion.identity);
                    GameObject fruit3 = Instantiate(fruitPrefabs[randomIndex], spawnPoint3.position, Quaternion.identity);
                    fruit.SetActive(true);
                    fruit2.SetActive(true);
                    fruit3.SetActive(true);

                    Rigidbody2D rb = fruit.GetComponent<Rigidbody2D>();
                    Rigidbody2D rb2 = fruit2.GetComponent<Rigidbody2D>();
                    Rigidbody2D rb3 = fruit3.GetComponent<Rigidbody2D>();

                    float launchAngle = 180f;
                    // Turning Vector2.down by 180 degrees gives straight up, so all three objects
                    // rise vertically with the same force and spin.
                    Vector2 launchDirection = Quaternion.Euler(0f, 0f, launchAngle) * Vector2.down;

                    rb.AddForce(launchDirection * launchForce, ForceMode2D.Impulse);
                    rb2.AddForce(launchDirection * launchForce, ForceMode2D.Impulse);
                    rb3.AddForce(launchDirection * launchForce, ForceMode2D.Impulse);

                    float randomSpin = Random.Range(-180f, 180f);
                    rb.angularVelocity = randomSpin;
                    rb2.angularVelocity = randomSpin;
                    rb3.angularVelocity = randomSpin;
                }
                else
                {
                    // Truong hop: roll random 1 fruit
                    GameObject fruit = Instantiate(fruitPrefabs[randomIndex], spawnPoint.position, Quaternion.identity);
                    fruit.SetActive(true);

                    Rigidbody2D rb = fruit.GetComponent<Rigidbody2D>();

                    // Choose random angle value
                    float randomAngle = Random.Range(170f, 190f);
                    // 170 to 190 degrees from down is straight up, tilted at most 10 degrees
                    // either way.
                    Vector2 launchDirection = Quaternion.Euler(0f, 0f, randomAngle) * Vector2.down;

                    rb.AddForce(launchDirection * launchForce, ForceMode2D.Impulse);

                    float randomSpin = Random.Range(-180f, 180f);
                    rb.angularVelocity = randomSpin;
                }
            }
        }
        
    }
}
