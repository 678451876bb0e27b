/*
 * Adds up the run's score; whenever it passes the MaxScore stored in PlayerPrefs, it saves the new
 * maximum and marks the run as record-breaking.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    private int score = 0;
    private bool recordBreaking;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Score(int s)
    {
        score += s;
        // With no saved MaxScore, GetInt returns 0, so any positive first score sets a record.
        if (score > PlayerPrefs.GetInt("MaxScore"))
        {
            PlayerPrefs.SetInt("MaxScore", score);
            recordBreaking = true;
        }
    }

    public int GetScore()
    {
        return score;
    }

    public bool RecordBreaking()
    {
        return recordBreaking;
    }
}
