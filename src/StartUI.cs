/*
 * Start popup that offers to continue from a higher score in exchange for coins. Show plays the
 * button sound and calls UpdateUI. If no continue is affordable, it skips the popup and starts at
 * 0 through titleManager. ContinueGame spends the price and starts at the value UpdateUI stored,
 * so Show must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartUI : PopupBase
{
    public TitleManager titleManager;
    public LocalizeText beginInfo;
    public Text priceText;
    public Button continueButton;

    private int continueValue = 0;
    private int continuePrice = 0;

    public override void Hide()
    {
        if (buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1.0f, true);
        base.Hide();
    }

    public override void Show()
    {
        if (buttonClip != null) SoundManager.Instance.PlaySound(buttonClip, 1.0f, true);

        if (UpdateUI()) base.Show();
        else
        {
            if (titleManager != null) titleManager.PlayGame(0);
        }
    }

    private bool UpdateUI()
    {
        // 최고기록 가져오기
        int bestScore = GameManager.Instance.GetBestScore();
        int coin = GameManager.Instance.GetCoin();
        continueValue = 0;
        continuePrice = 0;

        int max = bestScore / 5; // 5점당 5점
        // Needs a bestScore of at least 10; below that, max is 0 or 1 and no continue is offered.
        if(max > 1)
        {
            int cost = 0;
            for (int i = 1; i < max + 1; i++)
            {
                // Each 5-point step adds to a running total: 5i for steps 1 to 9, 20i for steps 10
                // to 19 and 50i after that. With 30 coins, steps 1 to 3 cost 5+10+15=30, so
                // continueValue is 15 at a price of 30. Step 4 raises the total to 50, which is
                // more than 30, and ends the loop.
                if (i < 10) cost += i * 5;
                else if (i < 20) cost += i * 20;
                else cost += i * 50;

                if (coin >= cost)
                {
                    continueValue = i * 5;
                    continuePrice = cost;
                }
                else break;
            }

            if (continueValue > 0)
            {
                if(continueButton != null) continueButton.interactable = true;
                if(beginInfo != null) beginInfo.LocalizeValue(continueValue, continueValue);
                if(priceText != null) priceText.text = " " + continuePrice;

                return true;
            }
        }
        
        if (continueButton != null) continueButton.interactable = false;
        if (beginInfo != null) beginInfo.LocalizeValue(1, 1);
        if (priceText != null) priceText.text = " 0";

        return false;
    }

    public void ContinueGame()
    {
        if(GameManager.Instance.SpendCoin(continuePrice))
        {
            if(titleManager != null) titleManager.PlayGame(continueValue);
        }
        else
        {
            if (titleManager != null) titleManager.PlayGame(0);
        }
    }
}
