/*
 * Each frame, refreshes the HUD from the player's EnergyController and ScoreController: energy as
 * a color-coded percentage, and the current score alongside the saved MaxScore from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public Text energyText;
    public Text scoreText;
    public GameObject player;
    private EnergyController _energyController;
    private ScoreController _scoreController;
    // Start is called before the first frame update
    void Start()
    {
        _energyController = player.GetComponent<EnergyController>();
        _scoreController = player.GetComponent<ScoreController>();
    }

    // Update is called once per frame
    void Update()
    {
        int _energy = _energyController.Energy();
        energyText.text = "Remaining Energy: " + _energy + "%";
        // Energy above 60 is green, 26 to 60 is yellow, and 25 or below is red; for example, 26
        // shows yellow and 25 shows red.
        if (_energy > 60)
        {
            energyText.color = Color.green;
        }  
        else if (_energy > 25)
        {
            energyText.color = Color.yellow;
        }
        else
        {
            energyText.color = Color.red;
        }
        
        // The maximum is read from PlayerPrefs, which ScoreController updates whenever the score
        // sets a record.
        int score = _scoreController.GetScore();
        scoreText.text = "Score: " + score+"\nMaxScore: " + PlayerPrefs.GetInt("MaxScore");
    }
}
