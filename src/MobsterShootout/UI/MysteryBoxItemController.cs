/*
 * Shows one mystery box offer and opens its prize popup. The controller creates the chase item
 * icon in Awake and hands it to the adaptor. The adaptor's SetData fills the texts, shows the
 * prime chase item, and picks the new or normal button by comparing the box version with the last
 * viewed one. Pressing the open button stores the box in the persistent cache, opens the popup and
 * records the version as viewed.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
  public class MysteryBoxItemController : GluiElement_DataAdaptor<DataAdaptor_MysteryBoxItemController>, IGluiActionHandler
  {
    public const string MysteryBoxOpenedAction = "MysteryBoxOpened";

    public GameObject InventoryIconPrefab;
    public Transform InventoryIconAnchor;
    public GluiStandardButtonContainer OpenButton;

    #region Monobehaviour Methods
    /// <summary>
    /// SetData uses ChaseItemIconController without a null check, so the icon created here must
    /// already exist.
    /// </summary>
    private void Awake()
    {
      CreateInventoryIcon();
    }
    #endregion

    private void CreateInventoryIcon()
    {
      GameObject iconInstance = UnityEngine.Object.Instantiate( InventoryIconPrefab ) as GameObject;

      // Parenting first and then resetting the local transform places the icon exactly on the
      // anchor.
      iconInstance.transform.parent = InventoryIconAnchor.transform;
      iconInstance.transform.localPosition = Vector3.zero;
      iconInstance.transform.localRotation = Quaternion.identity;
      iconInstance.transform.localScale = Vector3.one;
      iconInstance.name = "ChaseItemIconObject";

      adaptor.ChaseItemIconController = iconInstance.GetComponent<InventoryIconController>();
    }

    public bool HandleAction(string action, GameObject sender, object data)
    {
      // Only the open button's first release action counts, and only once a box has been set;
      // anything else returns false.
      if (adaptor != null && adaptor.MysteryBox != null && OpenButton != null && action == OpenButton.FirstOnReleaseAction)
      {
        // Saves the box under a fixed cache key before sending the popup action; recording the
        // viewed version makes the next SetData show the normal button.
        SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("Popup_MysteryBoxPrizesController_SelectedMysteryBoxKey", adaptor.MysteryBox);
        GluiActionSender.SendGluiAction("Popup_MysteryBoxPrizes", gameObject, null);
        SaveData.Instance.playerSave.RegisterMysteryBoxVersionView(adaptor.MysteryBox.MysteryBoxId, adaptor.MysteryBox.Version);
        return true;
      }
      return false;
    }
  }

  [Serializable]
  public class DataAdaptor_MysteryBoxItemController : DataAdaptorBase
  {
    public GluiText HeaderText;
    public GluiText SubHeaderText;
    public GluiText FooterText;

    public GameObject NewButtonObject;
    public GluiText NewButtonText;

    public GameObject NormalButtonObject;
    public GluiText NormalButtonText;

    [HideInInspector]
    public MysteryBoxSchema MysteryBox;

    [HideInInspector]
    public InventoryIconController ChaseItemIconController;

    public override void SetData( object data )
    {
      if ( data == null || !(data is MysteryBoxSchema) )
      {
        // Missing or wrong data is ignored without logging.
        return;
      }

      MysteryBox = data as MysteryBoxSchema;

      if ( HeaderText != null )
      {
        HeaderText.Text = MysteryBox.LocalizedHeader;
      }
      if ( SubHeaderText != null )
      {
        SubHeaderText.Text = MysteryBox.LocalizedSubHeader;
      }
      if ( FooterText != null )
      {
        FooterText.Text = MysteryBox.LocalizedFooter;
      }

      if ( NewButtonText != null )
      {
        NewButtonText.Text = MysteryBox.LocalizedNewButtonText;
      }
      if ( NormalButtonText != null )
      {
        NormalButtonText.Text = MysteryBox.LocalizedNormalButtonText;
      }

      ChaseItemIconController.SetGluiCustomElementData( ItemFactory.Create( MysteryBox.PrimeChaseItem.FinalizedUID ) );
      ChaseItemIconController.UseMaxPowerText( true );

      int lastViewedVersion = SaveData.Instance.playerSave.GetLastViewedBoxVersion( MysteryBox.MysteryBoxId );
      // A stored version of 3 against box version 4 counts as unviewed and shows the new button;
      // once they match, the normal button shows.
      bool unviewed = ( lastViewedVersion != MysteryBox.Version );

      if ( NewButtonObject != null )
      {
        NewButtonObject.SetActive( unviewed );
      }
      if ( NormalButtonObject != null )
      {
        NormalButtonObject.SetActive( !unviewed );
      }
    }
  }
}
