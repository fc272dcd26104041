/*
 * Fades a blood splatter quad: Start maps its four UVs onto one rectangle of a 512-pixel texture
 * atlas and sets the starting alpha, and Update waits preFadeDelay seconds, then lerps the
 * _TintColor alpha to finalAlpha over timeToFade seconds.
 */
using System;
using UnityEngine;

public class BloodFader : MonoBehaviour
{
	[Serializable] public class FaderData
	{
		public float preFadeDelay = 1.0f;
		public float timeToFade = 2.0f;
		public float beginningAlpha = 0.5f;
		public float finalAlpha = 0.1f;
	}
	/// <summary>
	/// FaderData is a class, so an instance assigned from elsewhere is shared, not copied.
	/// </summary>
	public BloodFader.FaderData faderData;
	public Rect uvBox;

	private float preFadeTimer = 0.0f;
	private float fadeTimer = 0.0f;

	private float atlasSize = 512.0f;

	private Color currentAlpha = new Color(0.5f, 0.5f, 0.5f,0.5f);
	
	// Use this for initialization
	void Start () 
	{
		SetAlpha(faderData.beginningAlpha);
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;		
		float leftOffset = uvBox.xMin / atlasSize;
		float rightOffset = uvBox.xMax / atlasSize;
		// Atlas y is counted from the top, so it is flipped: yMin 0 and yMax 128 give bottomOffset
		// 1.0 and topOffset 0.75.
		float bottomOffset = (atlasSize - uvBox.yMin) / atlasSize;
		float topOffset = (atlasSize - uvBox.yMax) / atlasSize;		
		
		uvs[0] = new Vector2(rightOffset, bottomOffset);
		
		uvs[1] = new Vector2(leftOffset, bottomOffset);
		
		uvs[2] = new Vector2(rightOffset, topOffset);
		
		uvs[3] = new Vector2(leftOffset, topOffset);
		
		mesh.uv = uvs;		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//If we're waiting to fade, keep waiting
		if ( preFadeTimer < faderData.preFadeDelay )
		{
			preFadeTimer += Time.deltaTime;
			return;
		}

		//Otherwise, we can actually fade
		if ( fadeTimer < faderData.timeToFade )
		{
			fadeTimer += Time.deltaTime;

			if ( fadeTimer < faderData.timeToFade )
			{
				// With timeToFade 2, fadeTimer 1 gives t 0.5 and alpha 0.3 for the default fade
				// from 0.5 to 0.1.
				float t = fadeTimer/faderData.timeToFade;
				SetAlpha( Mathf.Lerp( faderData.beginningAlpha, faderData.finalAlpha, t) );
			}
			else
			{
				//We've hit our final, so let's make sure to actually get there.
				SetAlpha( faderData.finalAlpha );
			}
		}		
	}

	//----------------------------------------------------------------------------------------------------
	private void SetAlpha( float alpha )
	{
		currentAlpha.a = alpha;
		renderer.material.SetColor("_TintColor", currentAlpha );
	}
}
