using UnityEngine;

public class BackgroundForWorld : MonoBehaviour 
{
    public Sprite[] m_Sprites = new Sprite[3];

	public void Start()
	{
        SpriteRenderer[] sprites = this.GetComponentsInChildren<SpriteRenderer>();

	    foreach (SpriteRenderer sprite in sprites)
	    {
	        // Indexes by the current world, so there must be a sprite for every world index.
	        sprite.sprite = this.m_Sprites[Singleton<LevelProgression>.Instance.CurrentWorld];
	    }
	}
}
