/*
 * Keeps a round's score and lives as a singleton that fruit hits report to. Reaching 30 points
 * shows the win popup, and losing all three lives shows the lose popup. Either one stops the
 * spawner and makes later AddScore and LoseLife calls return with no effect.
 */
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public TextMeshProUGUI scoreText;
    public GameObject live1;
    public GameObject live2;
    public GameObject live3;
    public GameObject winPopUp;
    public GameObject losePopUp;
    public int lives = 3;
    private int score = 0;
    public FruitSpawner spawner;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        UpdateUI();
    }

    public void AddScore(int points)
    {
        // For example, a score of 25 plus 5 gives 30 and shows the win popup; the text is pinned
        // to 30 in case a larger amount overshoots.
        if (score >= 30 || lives <= 0) return;
        score += points;
        UpdateUI();
        if (score >= 30)
        {
            scoreText.text = "Score: 30";
            winPopUp.SetActive(true);
            spawner.isSpawnFruit = false;
        }
    }

    public void LoseLife()
    {
        if (score >= 30 || lives <= 0) return;
        lives--;
        UpdateUI();
        if (lives <= 0)
        {
            Destroy(live1);
            losePopUp.SetActive(true);
            spawner.isSpawnFruit = false;
        }
    }

    private void UpdateUI()
    {
        scoreText.text = "Score: " + score;
        // Life icons are removed from the right: live3 at 2 lives, live2 at 1, and LoseLife
        // removes live1 at 0.
        if(lives == 2)
        {
            Destroy(live3);
        } else if(lives == 1)
        {
            Destroy(live2);
        }
        
    }
}
