using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game header; the score shown is the number of rows reached.
/// </summary>
public class InfomationUI : MonoBehaviour
{
    public Text scoreText;

    public void UpdateScore(int row)
    {
        if(scoreText != null)
        {
            scoreText.text = row.ToString();
        }
    }
}
