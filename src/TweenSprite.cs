/*
 * Steps a SpriteRenderer through the sprites array as the tween advances, choosing a frame from
 * the percentage.
 */
using UnityEngine;

public class TweenSprite : Tween {
    #region DEFINE_PUBLIC_VALUES
    public Sprite[] sprites;
	public SpriteRenderer spriteRenderer;
    #endregion

    #region PRIVATE_MESSAGE

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// When the component is added, it finds a SpriteRenderer on the same object and seeds sprites
    /// with that renderer's current sprite.
    /// </summary>
    void Reset()
    {
		if(spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();

			if(spriteRenderer != null)
			{
				sprites = new []{spriteRenderer.sprite};
			}
		}
    }
    #endregion

    #region OVERRIDE_FUNCTION
    public override void Apply(float percentage)
    {
        float value = Mathf.Lerp(0f, 1f, percentage);

		if(spriteRenderer != null && sprites != null && sprites.Length > 0)
		{
            // Truncation means the last sprite shows only at exactly 1: with 4 sprites, 0.99 gives
            // index 2.
            int index = (int)((sprites.Length - 1) * Mathf.Clamp(value, 0.0f, 1.0f));
			// A null entry keeps whatever sprite was showing.
			if(sprites[index] != null)
			{
				spriteRenderer.sprite = sprites[index];
			}
		}
    }
    #endregion
}
