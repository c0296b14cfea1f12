/*
 * Colours the badge sprite green when Init is told it is active and grey otherwise, so m_Sprite
 * must be assigned before Init runs.
 */
using UnityEngine;

public class BadgeDisplay : MonoBehaviour 
{

	public UISprite m_Sprite;

//--------------------------------------------------------------
private void OnDestroy()
{
	m_Sprite = null;
}
//--------------------------------------------------------------
public void Init( bool _active )
{
	if( _active )
		m_Sprite.color = Color.green;
	else
		m_Sprite.color = Color.gray;
}
//--------------------------------------------------------------
}
