using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-game popup with the score, the best score and the medal. The back key goes home.
/// </summary>
public class ResultUI : PopupBase
{
    public Text scoreText;
    public Text bestText;
    public Image medalImage;
    public Sprite[] medalSprites;
    public GameObject newBest;

    public void Show(int score, int medal, bool isNewBest)
    {
        if(scoreText != null)
        {
            scoreText.text = score.ToString();
        }

        if(bestText != null)
        {
            bestText.text = GameManager.Instance.GetBestScore().ToString();
        }

        // Without a sprite for the medal the image keeps the one it has.
        if(medalImage != null && medalSprites != null && medal >= 0 && medalSprites.Length > medal)
        {
            medalImage.sprite = medalSprites[medal];
        }

        if(newBest != null)
        {
            newBest.SetActive(isNewBest);
        }

        base.Show();
    }

    public override void Backkey()
    {
        Home();
    }

    public void Home()
    {
        if(buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1f, true);
        GameManager.Instance.MoveScene("Title");
    }

    public void Retry()
    {
        if(buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1f, true);
        GameManager.Instance.MoveScene("Game");
    }
}
