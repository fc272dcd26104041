// Stand-in for the Glui UI framework's widgets (GluiWidget, GluiText, GluiSprite, GluiMeter, GluiTweener, GluiTransition,
// the button containers): plain holders of what a widget shows; a tapped button sends its release actions.
using UnityEngine;

public class GluiWidget : MonoBehaviour
{
	public enum ShaderType
	{
		Auto_GluiAlphaBlend_Default,
		Auto_GluiAlphaBlend_Desaturate
	}

	public Color Color = Color.white;
	public Vector2 Size;
	public ShaderType AutoShader;
	public bool Visible = true;

	public int Layer
	{
		get { return gameObject.layer; }
		set { gameObject.layer = value; }
	}

	/// <summary>Shown: visible and active in the scene.</summary>
	public bool Shown
	{
		get { return Visible && gameObject.activeInHierarchy; }
	}

	public void Refresh()
	{
	}
}

public class GluiText : GluiWidget
{
	public string Text;
	public bool Localize;
	public float GlyphScale = 1f;
	public bool WordWrap;
	public bool Shrink;
	public bool DropShadow;
	public Color ShadowColor = Color.black;
}

public class GluiSprite : GluiWidget
{
	public Texture2D Texture;
	/// <summary>The atlas record whose image the sprite shows.</summary>
	public string AtlasedTexture;

	public void ApplyGluiAtlasedTexture(string key)
	{
		AtlasedTexture = key;
	}
}

public class GluiMeter : GluiWidget
{
	public float Value;

	/// <summary>The world point at the meter's filled end.</summary>
	public Vector3 EffectAttachPoint
	{
		get { return transform.position + new Vector3((Value - 0.5f) * Size.x, 0f, 0f); }
	}

	public void Refresh_Full()
	{
		Value = Mathf.Clamp01(Value);
	}
}

public static class GluiTransition
{
	public enum Position
	{
		Start,
		End
	}
}

/// <summary>Moves between its start and end over duration seconds, then sends its done action.</summary>
public class GluiTweener : MonoBehaviour
{
	public enum ColorChannelGroup
	{
		None,
		RGB,
		Alpha,
		All
	}

	public float duration = 0.25f;
	public ColorChannelGroup colorChannels = ColorChannelGroup.All;
	public string actionOnDoneForward;
	public string actionOnDoneBackward;
	public GluiTransition.Position position;
	private float mLeft = -1f;

	public void Go(GluiTransition.Position target)
	{
		position = target;
		mLeft = duration;
	}

	private void Update()
	{
		if (mLeft < 0f)
		{
			return;
		}
		mLeft -= Time.deltaTime;
		if (mLeft < 0f)
		{
			GluiActionSender.SendGluiAction(position == GluiTransition.Position.End ? actionOnDoneForward : actionOnDoneBackward, gameObject, null);
		}
	}
}

public class GluiButtonContainer_StateTracker : GluiWidget
{
}

public class GluiStandardButtonContainer : GluiButtonContainer_StateTracker
{
	public string[] onReleaseActions = new string[0];
	public string soundOnPress;
	public bool Locked;
	public bool Selected;
	public bool Usable = true;

	public string FirstOnReleaseAction
	{
		get { return onReleaseActions != null && onReleaseActions.Length > 0 ? onReleaseActions[0] : null; }
	}

	/// <summary>A finger lifted on the button: a usable, unlocked button sends its release actions from itself.</summary>
	public bool Release()
	{
		if (!Usable || Locked || !gameObject.activeInHierarchy)
		{
			return false;
		}
		GluiSoundSender.SendGluiSound(soundOnPress, gameObject);
		foreach (string action in onReleaseActions)
		{
			GluiActionSender.SendGluiAction(action, gameObject, null);
		}
		return true;
	}
}

/// <summary>Marks a scroll list's item to draw in the list's render queue.</summary>
public class GluiScrollListSetRenderQueue : MonoBehaviour
{
}
