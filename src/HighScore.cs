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
        // The stored best is reset to 100000 on every Start, so the fastest time never survives a
        // reload of this scene.
        PlayerPrefs.SetInt("HighScore", 100000);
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
