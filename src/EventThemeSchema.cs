/*
 * Defines a named UI theme for events. It sets the background, title, description and timer text
 * colours. The title and timer text each also get a drop shadow toggle and a shadow colour.
 */
using UnityEngine;

[DataBundleClass(Category="UI")]
public class EventThemeSchema {

    [DataBundleKey] public string ThemeName;
	
	[DataBundleField(ColumnWidth=110)] public Color Background_Color;
	
    [DataBundleField(ColumnWidth=110)] public Color TitleText_Color;
    [DataBundleField(ColumnWidth=110)] public Color DescriptionText_Color;
    [DataBundleField(ColumnWidth=140)] public bool TitleText_DropShadow;
    [DataBundleField(ColumnWidth=170)] public Color TitleText_DropShadowColor;

    [DataBundleField(ColumnWidth=110)] public Color TimerText_Color;
    [DataBundleField(ColumnWidth=140)] public bool TimerText_DropShadow;
    [DataBundleField(ColumnWidth=170)] public Color TimerText_DropShadowColor;
}
