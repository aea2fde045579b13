using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-over popup offering to go on, once for a rewarded video or for coins at a price that grows
/// with each paid revive. Giving up, or the back key, leads to the result.
/// </summary>
public class ReviveUI : PopupBase
{
    public StageManager stageManager;
    public Text scoreText;
    public Text priceText;
    public Button adsButton;
    public Button coinButton;

    private int score = 0;
    private int price = 0;

    /// <summary>
    /// The ad button is offered only while no ad revive was used in this game.
    /// </summary>
    public void Show(int _score, int _price, bool isReviveAds)
    {
        score = _score;
        price = _price;

        if(scoreText != null)
        {
            scoreText.text = score.ToString();
        }

        if(priceText != null)
        {
            priceText.text = price.ToString();
        }

        if(adsButton != null)
        {
            adsButton.gameObject.SetActive(!isReviveAds);
        }

        if(coinButton != null)
        {
            coinButton.interactable = GameManager.Instance.GetCoin() >= price;
        }

        base.Show();
    }

    public override void Backkey()
    {
        GiveUp();
    }

    /// <summary>
    /// Revives only when the video was watched to its reward; otherwise the popup stays open.
    /// </summary>
    public void ReviveAds()
    {
        if(buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1f, true);

        CustomAdmob.Instance.ShowReward(rewarded =>
        {
            if(rewarded)
            {
                Hide();
                if(stageManager != null) stageManager.Revive(true);
            }
        });
    }

    public void ReviveCoin()
    {
        if(buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1f, true);

        if(GameManager.Instance.SpendCoin(price))
        {
            Hide();
            if(stageManager != null) stageManager.Revive(false);
        }
    }

    public void GiveUp()
    {
        if(buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1f, true);

        Hide();
        if(stageManager != null) stageManager.ShowResultUI(score);
    }
}
