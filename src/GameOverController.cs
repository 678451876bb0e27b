/*
 * Each frame, rewrites the game-over text from the player's ScoreController: a congratulation at
 * font size 90 when this run set a record, otherwise a plain game-over line with the score.
 */
using TMPro;
using UnityEngine;

public class GameOverController : MonoBehaviour
{
    public GameObject player;

    public GameObject gameOverText;

    private bool recordBreaking;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var _scoreController = player.GetComponent<ScoreController>();
        recordBreaking = _scoreController.RecordBreaking();
        // Font size is set only in this branch, so the other branch keeps the text object's own
        // size.
        if (recordBreaking)
        {
            gameOverText.GetComponent<TextMeshProUGUI>().text = "Newest High Score!\nCongratulations!\nNew High Score: " + _scoreController.GetScore();
            gameOverText.GetComponent<TextMeshProUGUI>().fontSize = 90;
        }
        else
        {
            gameOverText.GetComponent<TextMeshProUGUI>().text = "Game Over\nScore: " + _scoreController.GetScore();
        }
        
    }
}
