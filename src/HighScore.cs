using UnityEngine;
using UnityEngine.UI;
public class HighScore : MonoBehaviour
{
    public static int score;
    public Text textScore;
    public Text textHighScore;

    // Start is called before the first frame update
    void Start()
    {
        // 100000 is only the best to start from when none is stored yet.
        PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore", 100000));
        SetScore();
        textHighScore.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
    }

    public void SetScore()
    {
        textScore.text = "Votre temps :" + score;
        // Lower is better because the score is elapsed seconds; the label only changes when the
        // record is beaten.
        if (score < PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", score);
            textHighScore.text = "Le plus rapide: " + PlayerPrefs.GetInt("HighScore");
        }
    }
}
