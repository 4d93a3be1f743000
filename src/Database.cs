/*
 * Holds the score and the count of remaining balls, and decides win or loss each time a ball is
 * spent. It shows the matching UI panel and redraws the three counters every frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Database : MonoBehaviour
{
    public int totalscore = 0, ballnumber, targetScore;
    public TextMeshProUGUI scoreText, ballText, targetText;
    public GameObject FailUI, WinUI;
    public bool isfailed=false, isWin=false;
    public void addscore(int score)
    {
        totalscore += score;
    }

    public void decreaseNumber()
    {
        ballnumber--;
        // Win is checked before loss, so reaching the target with the last ball counts as a win.
        if (totalscore>=targetScore)
        {
            win();
            return;
        }
        if (ballnumber <= 0)
        {
            fail();
            return;
        }
    }

    public void fail()
    {
        FailUI.SetActive(true);
        isfailed = true;
    }

    public void win()
    {
        WinUI.SetActive(true);
        isWin = true;
    }

    public void Restart()
    {
        // Reloading scene index 0 resets every field here to its scene value.
        SceneManager.LoadScene(0);
    }

    public void Exit()
    {
        Application.Quit();
    }
    private void Update()
    {
        scoreText.text = "Score:" + totalscore;
        ballText.text = "LightBall:" + ballnumber;
        targetText.text = "TargetScore:" + targetScore;
    }
}
