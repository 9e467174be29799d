/*
 * Keeps its own score, separate from GameManager, and displays it; at 30 or more the text is held
 * at "Score: 30", the win-condition label is hidden and the win table is shown.
 */
using UnityEngine;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public GameObject winConditionLabel;
    public GameObject youwinTable;
    
    private int score = 0;

    void Start()
    {
        UpdateScoreText();
    }

    public void IncreaseScore(int amount)
    {
        score += amount;
        UpdateScoreText();
    }

    void UpdateScoreText()
    {
        if(score >= 30)
        {
            scoreText.text = "Score: 30";
            winConditionLabel.SetActive(false);
            youwinTable.SetActive(true);
        } else
        {
            scoreText.text = "Score: " + score;
        }
    }
}
