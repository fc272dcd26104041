/*
 * Fills one persistent menu button from a PersistentMenuItemData: its name, release action,
 * selection state, icon, optional notification badge and locked state.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
  [Serializable] 
  public class PersistentMenuItemData
  {
    public PersistentMenuItemSchema Data;
    public bool IsSelected;
    public string NotificationText = null;
  } 

  public class PersistentMenuItem : GluiElement_DataAdaptor<DataAdaptor_PersistentMenuItem>
  {
  } 

  [Serializable]
  public class DataAdaptor_PersistentMenuItem : DataAdaptorBase
  {
    public GluiText MenuItemText;
    public GluiSprite IconSprite;
    public GluiStandardButtonContainer ItemButton;

    public GluiSprite NotificationSprite;
    public GluiText NotificationText;

    #region DataAdaptorBase Implementation
    public override void SetData(object data)
    {
      // Rejected input is logged and leaves the button unchanged.
      if(data == null || !(data is PersistentMenuItemData) )
      {
        Debug.LogWarning("DataAdaptor_PersistentMenuItem.SetData called with invalid PersistentMenuItemData.");
        return;
      }

      PersistentMenuItemData itemData = data as PersistentMenuItemData;

      MenuItemText.Text = StringUtils.GetStringFromStringRef(itemData.Data.Name);

      ItemButton.onReleaseActions = new string[] { itemData.Data.ButtonAction };
      ItemButton.Selected = itemData.IsSelected;

      // Selected items switch to their selected icon, and the sprite is resized to the atlas
      // entry's actual size when that record loads.
      DataBundleRecordKey iconKey = itemData.IsSelected ? itemData.Data.SelectedIcon : itemData.Data.Icon;
      IconSprite.ApplyGluiAtlasedTexture(iconKey);
      GluiAtlasedTextureSchema icon = iconKey.InitializeRecord<GluiAtlasedTextureSchema>();
      if( icon != null )
      {
        IconSprite.Size = new Vector2(icon.ActualSizeX, icon.ActualSizeY);
      }

      // A null or empty notification hides the badge; text longer than one character shows "!", so
      // "12" displays as "!" while "3" shows as is.
      bool shouldDisplayNotification = !string.IsNullOrEmpty(itemData.NotificationText);
      NotificationSprite.gameObject.SetActive(shouldDisplayNotification);
      if (shouldDisplayNotification != false)
      {
        NotificationText.Text = itemData.NotificationText.Length > 1 ? "!" : itemData.NotificationText;
      }

      // The schema's Disabled flag locks the button regardless of selection.
      ItemButton.Locked = itemData.Data.Disabled;
    }
    #endregion
  } 
}
