/*
 * Each frame reads the assigned render texture into a new Texture2D, encodes it as PNG and
 * overwrites Test.png in the application data folder.
 */
using UnityEngine;

#pragma warning disable 219

public class SaveTexture : MonoBehaviour
{
	public RenderTexture renderTexture;

	void Update()
	{	             
		// ReadPixels reads from RenderTexture.active, so this must be set first.
		RenderTexture.active = renderTexture;
		Texture2D tex2d = new Texture2D(renderTexture.width, renderTexture.height);
		tex2d.ReadPixels(new Rect(0.0f, 0.0f, renderTexture.width, renderTexture.height), 0, 0);
		tex2d.Apply();
		byte[] bytes = tex2d.EncodeToPNG();
		Destroy(tex2d);
		using (System.IO.FileStream fileStream =
			System.IO.File.Create(Application.dataPath + "/Test.png"))
		{
			fileStream.Write(bytes, 0, bytes.Length);
		}
		bytes = null;
	}	
}
