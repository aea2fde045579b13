using UnityEngine;

public class ItemActions : MonoBehaviour {

	public Shooter shooter;

	/// <summary>
	/// Doubles game time; everything scaled by deltaTime runs twice as fast until SpeedRedo.
	/// </summary>
	public void SpeedUp()
	{
		Time.timeScale = 2;
	}

	public void SpeedRedo()
	{
		Time.timeScale = 1;
	}

	public void Withdraw()
	{
		if(shooter != null)
		{
			shooter.SkipBalls();
		}
	}

	/// <summary>
	/// Moves the item up when it overlaps the banner strip centred at height/2 from the screen
	/// bottom.
	/// </summary>
	public void SetPosition()
	{
		int height = CustomAdmob.GetSmartBannerHeight();

		if(height > 0)
		{
			RectTransform itemTransform = this.transform as RectTransform;

			Vector3 position = Camera.main.WorldToScreenPoint(itemTransform.position);

			Vector3 center = new Vector3(Screen.width/2f, height/2f, position.z);

		    // Centres closer than half the banner plus half the item mean overlap; a 100 banner
		    // and 60 item give 80.
		    float minDistance = (height + itemTransform.sizeDelta.y)/2;
			
		    float distance = Mathf.Abs(position.y - center.y);

			if(distance < minDistance)
			{
				// Shifts by the current gap, which can be less than the amount needed to fully
				// clear.
				position.y += distance;

				itemTransform.position = position;			
			}

			Debug.Log("Banner Size H : " + height + ", Item Size H : " + itemTransform.sizeDelta.y);

			Debug.Log("Min Distance : " + minDistance + ", Cur Distance : " + distance);
		}
	}
}
