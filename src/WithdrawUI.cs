/*
 * Popup whose Show acts at once, without the dialog, when brickManager reports zero bricks.
 * Withdraw makes the shooter skip its balls and then hides, and the back key cancels.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawUI : PopupBase
{
    public BrickManager brickManager;
    public Shooter shooter;

    public override void Backkey()
    {
        Cancel();
    }

    public override void Show()
    {
        if(brickManager != null && brickManager.GetBrickCount() == 0)
        {
            Withdraw();
            return;
        }

        base.Show();
    }

    public void Withdraw()
    {
        if (shooter != null) shooter.SkipBalls();
        Hide();
    }
    
    public void Cancel()
    {
        Hide();
    }
}
