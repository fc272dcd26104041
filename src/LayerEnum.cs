using UnityEngine;

/// <summary>
/// Set up layers so that you don't have to go back and forth between the unity editor :)
/// </summary>
public class LayerEnum 
{
	/// <summary>
	/// Each value must equal the Unity layer index, 0 to 31. The EMPTY entries keep the numbering
	/// aligned, and a mask is built as 1 &lt;&lt; (int)layer.
	/// </summary>
	public enum ELayer
	{
		Default = 0,
		TransparentFX = 1,
		IgnoreRayCast = 2,
		EMPTY3 = 3,
		Water = 4,
		EMPTY5 = 5,
		EMPTY6 = 6,
		EMPTY7 = 7,
		Ortho = 8,
		Avatar = 9,
		GUI3D = 10,
		EMPTY11 = 11,
		EMPTY12 = 12,
		EMPTY13 = 13,
		EMPTY14 = 14,
		EMPTY15 = 15,
		EMPTY16 = 16,
		EMPTY17 = 17,
		EMPTY18 = 18,
		EMPTY19 = 19,
		EMPTY20 = 20,
		EMPTY21 = 21,
		EMPTY22 = 22,
		EMPTY23 = 23,
		EMPTY24 = 24,
		EMPTY25 = 25,
		EMPTY26 = 26,
		EMPTY27 = 27,
		EMPTY28 = 28,
		EMPTY29 = 29,
		EMPTY30 = 30,
		GUI = 31,
	}
}
