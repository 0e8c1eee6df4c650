/*
 * Shows a friend's picture as a world-map marker, loaded from Facebook when connected. A tap asks
 * the map to re-sort the markers.
 */
using UnityEngine;

public class RPUIWorldMapNavi : MonoBehaviour
{
	public UITexture uiTexture;
	public BoxCollider2D boxCollider;
	public UISprite uiSpriteFrame;

	private Texture m_textureInit;

	public string url
	{
		set
		{
			if( GSingletonMono<GFaceBookManager>.Inst.connected )
				GSingletonMono<GFaceBookManager>.Inst.GetPicture( value, OnFaceBookPicture ); 
			else if( null != m_textureInit )
				uiTexture.mainTexture = m_textureInit;

		}
	}

	public int depth
	{
		set
		{ 
			// Each depth step takes two slots so the picture sits just above its frame: depth 2
			// gives frame 37 and picture 38.
			uiSpriteFrame.depth = 33 + value * 2;
			uiTexture.depth = 33 + value * 2 + 1;
		}
	}

	public void OnClickPicture()
	{
		RPUIBase<RPWorldMap>.Inst.SetSortNavi( this );
	}

	private void OnFaceBookPicture( Texture2D texture )
	{
		// The texture shown before the first download is kept, so url can restore it while
		// disconnected.
		if( null == m_textureInit )
		{
			m_textureInit = uiTexture.mainTexture;
		}

		uiTexture.mainTexture = texture;
	}
}
