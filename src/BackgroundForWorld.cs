/*
 * At Start, gives this object and every child SpriteRenderer the sprite indexed by the current
 * world, so m_Sprites needs one entry per world.
 */
using UnityEngine;

public class BackgroundForWorld : MonoBehaviour 
{
    public Sprite[] m_Sprites = new Sprite[3];

	public void Start()
	{
	    foreach (SpriteRenderer sprite in this.GetComponentsInChildren<SpriteRenderer>())
	    {
	        sprite.sprite = this.m_Sprites[Singleton<LevelProgression>.Instance.CurrentWorld];
	    }
	}
}
