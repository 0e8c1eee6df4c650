/*
 * Shows one leaderboard row's rank, score and profile picture; the picture is downloaded when
 * connected, and otherwise the row's first texture is restored.
 */
using UnityEngine;

public class RPUIWorldMapStartRank : MonoBehaviour
{
	public UITexture uiTexture;
	public UILabel uiLabelRank;
	public UILabel uiLabelScore;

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

	private void OnFaceBookPicture( Texture2D texture )
	{
		if( null == m_textureInit )
		{
			m_textureInit = uiTexture.mainTexture;
		}

		uiTexture.mainTexture = texture;
	}
}
