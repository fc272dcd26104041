/*
 * Applies one part of an event theme record to a widget, with ThemeComponent choosing the
 * background color or the color and shadow of title, timer or description text. The key overload
 * loads the record and hands it on. The theme overload does nothing without both widget and theme.
 * Awake fills in the widget from the same object and warns of mismatches.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	[ExecuteInEditMode]
	[AddComponentMenu("Menus/Event Theme Element")]
	public class EventThemeElement : MonoBehaviour
	{
		public GluiWidget ElementToTheme;
		public EventThemeComponentEnum ThemeComponent;

		/// <summary>
		/// An empty key does nothing; the record is initialized on each call, with no caching.
		/// </summary>
		public void ApplyTheme(DataBundleRecordKey themeKey)
		{
			if (!DataBundleRecordKey.IsNullOrEmpty(themeKey))
			{
				EventThemeSchema theme = themeKey.InitializeRecord<EventThemeSchema>();

				this.ApplyTheme(theme);
			}
		}

		public void ApplyTheme(EventThemeSchema theme)
		{
			if (this.ElementToTheme != null && theme != null)
			{
				// Enum values not listed here fall through and leave the widget unchanged.
				switch (this.ThemeComponent)
				{
					case EventThemeComponentEnum.Background:
					{
						this.ApplyComponent_Background(theme);
						break;
					}
					case EventThemeComponentEnum.TitleText:
					{
						this.ApplyComponent_TitleText(theme);
						break;
					}
					case EventThemeComponentEnum.TimerText:
					{
						this.ApplyComponent_TimerText(theme);
						break;
					}
					case EventThemeComponentEnum.DescriptionText:
					{
						this.ApplyComponent_DescriptionText(theme);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Works on any GluiWidget and sets only its color.
		/// </summary>
		private void ApplyComponent_Background(EventThemeSchema theme)
		{
			this.ElementToTheme.Color = theme.Background_Color;
		}

		/// <summary>
		/// The text parts need a GluiText; for any other widget they log an error and leave it
		/// untouched.
		/// </summary>
		private void ApplyComponent_TitleText(EventThemeSchema theme)
		{
			GluiText textElement = this.ElementToTheme as GluiText;
			if (textElement == null)
			{
				Debug.LogError("EventThemeElement has ThemeComponent set to a GluiText type, but ElementToTheme not a GluiText!", this.gameObject);
				return;
			}

			textElement.Color = theme.TitleText_Color;
			textElement.DropShadow = theme.TitleText_DropShadow;
			textElement.ShadowColor = theme.TitleText_DropShadowColor;
		}

		private void ApplyComponent_TimerText(EventThemeSchema theme)
		{
			GluiText textElement = this.ElementToTheme as GluiText;
			if (textElement == null)
			{
				Debug.LogError("EventThemeElement has ThemeComponent set to a GluiText type, but ElementToTheme not a GluiText!", this.gameObject);
				return;
			}

			textElement.Color = theme.TimerText_Color;
			textElement.DropShadow = theme.TimerText_DropShadow;
			textElement.ShadowColor = theme.TimerText_DropShadowColor;
		}

		/// <summary>
		/// Sets only the color, with no shadow settings.
		/// </summary>
		private void ApplyComponent_DescriptionText(EventThemeSchema theme)
		{
			GluiText textElement = this.ElementToTheme as GluiText;
			if (textElement == null)
			{
				Debug.LogError("EventThemeElement has ThemeComponent set to a GluiText type, but ElementToTheme not a GluiText!", this.gameObject);
				return;
			}

			textElement.Color = theme.DescriptionText_Color;
		}



		#region Monobehaviour Methods and Members
		private void Awake()
		{
			// With ExecuteInEditMode this also runs in the editor, so the field is filled in
			// there.
			if (this.ElementToTheme == null)
			{
				this.ElementToTheme = this.GetComponent<GluiWidget>();
			}

			this.ValidateElementToTheme();
		}

		/// <summary>
		/// Only warns. Just TitleText and TimerText are checked here; a DescriptionText mismatch
		/// shows up as the error in ApplyTheme.
		/// </summary>
		private void ValidateElementToTheme()
		{
			if (this.ElementToTheme == null)
			{
				Debug.LogWarning("ElementToTheme is null for an EventThemeElement!", this.gameObject);
			}

			if (this.ThemeComponent == EventThemeComponentEnum.TitleText || 
				this.ThemeComponent == EventThemeComponentEnum.TimerText)
			{
				if (!(this.ElementToTheme is GluiText))
				{
					Debug.LogWarning("EventThemeElement has ThemeComponent set to a GluiText type, but ElementToTheme is not a GluiText!", this.gameObject);
				}
			}
		}

		#endregion
	}
}
