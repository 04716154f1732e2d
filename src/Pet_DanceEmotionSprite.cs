using UnityEngine;

/// <summary>
/// The mood icon over a dancing pet: a sprite of the pet emotion atlas shown for a while.
/// </summary>
public class Pet_DanceEmotionSprite : MonoBehaviour
{
	private UISprite m_Sprite;
	private float m_fShowTime = 0f;

	private void Awake()
	{
		m_Sprite = gameObject.AddComponent<UISprite>();
		m_Sprite.enabled = false;
	}

	public void SetAtlas(UIAtlas atlas)
	{
		m_Sprite.atlas = atlas;
	}

	/// <summary>
	/// Shows the emotion's sprite ("pet_bq_" and its number) for `time` seconds.
	/// </summary>
	public void AddEmotionSprite(PetDanceEmotion emotion, float time)
	{
		m_Sprite.spriteName = "pet_bq_" + ((int)emotion).ToString();
		m_Sprite.MakePixelPerfect();
		m_Sprite.enabled = true;
		m_fShowTime = time;
	}

	private void Update()
	{
		if (m_fShowTime > 0f)
		{
			m_fShowTime -= Time.deltaTime;
			if (m_fShowTime <= 0f)
			{
				m_Sprite.enabled = false;
			}
		}
	}
}
