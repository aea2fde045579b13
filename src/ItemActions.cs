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
				// Puts the item's centre half its height above the banner's top edge, just clear of
				// it; position is a screen point, so it goes back to the world through the camera.
				position.y = height + itemTransform.sizeDelta.y / 2f;

				itemTransform.position = Camera.main.ScreenToWorldPoint(position);
			}

			Debug.Log("Banner Size H : " + height + ", Item Size H : " + itemTransform.sizeDelta.y);

			Debug.Log("Min Distance : " + minDistance + ", Cur Distance : " + distance);
		}
	}
}
