/*
 * A floating counter that fades in and out. Show places target near a point and fades the graphics
 * in, and Hide fades them out. SetValue sets the shown number, and ContractValue subtracts from
 * it, hiding the counter at zero or below. HalfShow sets alpha to 0.5 at once, and AllShow
 * restores it to 1, but only if HalfShow was called after the last Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TotalPowerUI : MonoBehaviour
{
    public RectTransform target;
    public Text powerText;
    public Graphic[] graphics;
    public float tweenTime = 0.1f;

    private bool isTween = false;
    private bool isHalf = false;

    private int totalValue = 0;

    public void Show(Vector3 position)
    {
        isHalf = false;

        if (target != null)
        {
            position.y += 5;

            // Moves the box 50 units toward x = 0 and 5 units up: x 120 becomes 70, x -30 becomes
            // 20, and x 0 becomes 50.
            if (position.x > 0) position.x -= 50;
            else position.x += 50;

            target.anchoredPosition3D = position;
        }

        // Fades are started and stopped by name, so a new Show or Hide stops a running fade first
        // instead of running alongside it.
        if (isTween) StopCoroutine("AlphaAsync");
        StartCoroutine("AlphaAsync", true);
    }

    public void HalfShow()
    {
        isHalf = true;

        if (graphics == null) return;
        if (graphics.Length == 0) return;

        Color color = Color.white;
        for (int i=0; i < graphics.Length; i++)
        {
            color = graphics[i].color;
            color.a = 0.5f;
            graphics[i].color = color;
        }
    }

    public void AllShow()
    {
        if (!isHalf) return;
        if (graphics == null) return;
        if (graphics.Length == 0) return;

        Color color = Color.white;
        for (int i = 0; i < graphics.Length; i++)
        {
            color = graphics[i].color;
            color.a = 1f;
            graphics[i].color = color;
        }
    }

    public void Hide()
    {
        if (isTween) StopCoroutine("AlphaAsync");
        StartCoroutine("AlphaAsync", false);
    }

    public void SetValue(int value)
    {
        totalValue = value;

        if (powerText != null) powerText.text = totalValue.ToString();
    }

    public void ContractValue(int value)
    {
        totalValue -= value;

        if (totalValue <= 0)
        {
            Hide();
        }

        if (powerText != null) powerText.text = totalValue.ToString();
    }

    IEnumerator AlphaAsync(bool isShow)
    {
        isTween = true;

        if (graphics == null) yield break;
        if (graphics.Length == 0) yield break;

        float runningTime = 0f;
        float percentage = 0f;

        while (percentage < 1)
        {
            runningTime += Time.deltaTime;

            // [ 하나의 루틴 실행 까지에서 부터 얼마나 시간이 지났는가?] 를 시간을 걸린 비율로 나타낸다.
            percentage = runningTime / tweenTime;

            // Each frame moves every graphic's current alpha toward the target by t, so the fade
            // is fast at first and reaches the target on the frame where percentage hits 1. With
            // tweenTime 0.1 at 60 fps that takes about 6 frames, and a tweenTime of 0 finishes in
            // one frame.
            float t = Mathf.Lerp(0f, 1f, percentage);

            // 아래쪽은 투명도 변경
            Color color = Color.white;
            float alpha = 1f;
            for (int i = 0; i < graphics.Length; i++)
            {
                color = graphics[i].color;

                if (isShow) alpha = Mathf.Lerp(color.a, 1f, Mathf.Clamp(t, 0f, 1f));
                else alpha = Mathf.Lerp(color.a, 0f, Mathf.Clamp(t, 0f, 1f));

                color.a = alpha;

                graphics[i].color = color;
            }

            yield return new WaitForEndOfFrame();
        }

        isTween = false;
    }
}
