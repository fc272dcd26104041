/*
 * Displays one modifier row. The adaptor's SetData colors the name and unlock level text and shows
 * just one of the pending, enabled or locked sprites. For pending or just-completed modifiers it
 * also asks its parent controller to play an effect. The controller owns the two effect objects,
 * activates them on request and switches them off whenever it is disabled.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
  public class ModifierInfoController : GluiElement_DataAdaptor<DataAdaptor_ModifierInfoController>
  {
    /// <summary>
    /// Plain data for SetData; Pending outranks Enabled, and JustCompleted only matters for an
    /// enabled, non-pending modifier.
    /// </summary>
    public class ModifierInfoData
    {
      public string ModifierName { get; set; }
      public bool Enabled { get; set; }
      public bool Pending { get; set; }
      public bool JustCompleted {get; set;}
      public int UnlockLevel { get; set; }
    }

    public SimpleFXSpawner BonusRevealEffect;
    public SimpleFXSpawner UnlockListItemEffect;
    
    /// <summary>
    /// Deactivating both effects here means the next Display call activates them afresh instead of
    /// finding them already active.
    /// </summary>
    public override void OnDisable()
    {
      base.OnDisable();

      if (BonusRevealEffect != null)
      {
        BonusRevealEffect.gameObject.SetActive(false);
      }

      if (UnlockListItemEffect != null)
      {
        UnlockListItemEffect.gameObject.SetActive(false);
      }
    }

    public void DisplayBonusRevealEffect()
    {
      if (BonusRevealEffect == null)
      {
        Debug.LogWarning("BonusRevealEffect is null!");
        return;
      }

      BonusRevealEffect.gameObject.SetActive(true);
    }

    public void DisplayUnlockListItemEffect()
    {
      if (UnlockListItemEffect == null)
      {
        Debug.LogWarning("UnlockListItemEffect is null!");
        return;
      }

      UnlockListItemEffect.gameObject.SetActive(true);
    }

  }

  [Serializable]
  public class DataAdaptor_ModifierInfoController : DataAdaptorBase
  {
    public ModifierInfoController ParentController;

    public GluiText ModifierNameText;
    public GluiText UnlockAtLevelText;

    public GluiSprite LockedSprite;
    public GluiSprite EnabledSprite;
    public GluiSprite PendingSprite;

    public Color UnlockedColor;
    public Color LockedColor;
    public Color PendingColor;

    public override void SetData(object data)
    {
      if (data == null || !(data is ModifierInfoController.ModifierInfoData))
      {
        // Invalid input is logged and ignored, leaving the previous text and sprites in place.
        Debug.LogWarning("DataAdaptor_EnemyInventoryItem.SetData called with invalid data.");
        return;
      }

      ModifierInfoController.ModifierInfoData modifierInfo = data as ModifierInfoController.ModifierInfoData;

      ModifierNameText.Text = modifierInfo.ModifierName;
      if (modifierInfo.UnlockLevel > 0)
      {
        // N0 adds group separators and no decimals, so 1500 becomes "LV. 1,500" in a
        // comma-grouping culture; zero or negative levels leave the text empty.
        UnlockAtLevelText.Text = String.Format("LV. {0:N0}", modifierInfo.UnlockLevel);
      }
      else
      {
        UnlockAtLevelText.Text = String.Empty;
      }
      

      if (modifierInfo.Pending)
      {
        ModifierNameText.Color = PendingColor;
        UnlockAtLevelText.Color = PendingColor;
        
        PendingSprite.gameObject.SetActive(true);
        LockedSprite.gameObject.SetActive(false);
        EnabledSprite.gameObject.SetActive(false);

        // ParentController must be assigned, since the pending and just-completed paths call it
        // directly.
        ParentController.DisplayUnlockListItemEffect();
      }
      else if (modifierInfo.Enabled)
      {
        ModifierNameText.Color = UnlockedColor;
        UnlockAtLevelText.Color = UnlockedColor;

        PendingSprite.gameObject.SetActive(false);
        LockedSprite.gameObject.SetActive(false);
        EnabledSprite.gameObject.SetActive(true);
        if (modifierInfo.JustCompleted)
        {
          ParentController.DisplayBonusRevealEffect();
        }
      }
      else
      {
        ModifierNameText.Color = LockedColor;
        UnlockAtLevelText.Color = LockedColor;

        PendingSprite.gameObject.SetActive(false);
        LockedSprite.gameObject.SetActive(true);
        EnabledSprite.gameObject.SetActive(false);
      }
    }
  }
}
