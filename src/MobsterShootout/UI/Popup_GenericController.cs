/*
 * Shows a generic modal popup built from PopupParams taken from Popup.NextPopup. OnEnable reads
 * the pending parameters, and ShowNextPopup applies the header, message, sound and button set, and
 * optionally exclusive input. A button release reaches HandleAction, and SendResult stores the
 * result. If nothing else is pending, SendResult sends the close action, and OnDisable later calls
 * CloseCurrentPopup, which runs OnDoneAction. Otherwise it closes the current popup at once and
 * shows the next one in place. Popup.IsShowingPopup is set by ShowNextPopup and cleared by
 * CloseCurrentPopup.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
  public class Popup_GenericController : SingletonMonoBehaviour<Popup_GenericController>, IGluiActionHandler
  {
    /// <summary>
    /// The Parameters used when initializing the Popup_GenericController
    /// </summary>
    public class PopupParams
    {
      public string Header;
      public string Message;
      public Popup.ButtonOptions Buttons;
      public Action<Popup.PopupResult> OnDoneAction;    // OnDoneAction must be set to null after it is called (to avoid memory leaks)
      public Popup.SoundTypeEnum SoundType;
      /// <summary>
      /// When true, the popup registers itself as an exclusive input container with the value 200
      /// and moves to z -1200; CloseCurrentPopup undoes both using the same 200.
      /// </summary>
      public bool ForceInputExclusive;
    }

    
    public const string ParameterKey = "Popup_GenericController_Parameters";
    public const string ActionToOpen = "Popup_Generic";
    public const string ActionToClose = "Popup_Back";

    public GluiText HeaderText;
    public GluiText MessageText;

    public GluiStandardButtonContainer YesButton;
    public GluiStandardButtonContainer NoButton;
    public GluiStandardButtonContainer OKButton;
    public GluiStandardButtonContainer CancelButton;
    public string SoundOnPositiveEvent;
    public string SoundOnNegativeEvent;

    private PopupParams popupParams;
    /// <summary>
    /// Reset to Nothing on every show, so a popup closed without a button press reports Nothing to
    /// its callback.
    /// </summary>
    private Popup.PopupResult popupResult;

    void OnEnable()
    {
      popupParams = Popup.NextPopup;

      // With no pending parameters the texts, buttons and IsShowingPopup are left as they were.
      if (popupParams == null)
        return;

      ShowNextPopup();
    }

    void ShowNextPopup()
    {
        Popup.IsShowingPopup = true;
      HeaderText.Text = popupParams.Header;
      MessageText.Text = popupParams.Message;

      popupResult = Popup.PopupResult.Nothing;

      // Sound types other than Positive and Negative play nothing, and an empty sound name also
      // plays nothing.
      switch(popupParams.SoundType)
      {
        case Popup.SoundTypeEnum.Positive:
          if (!string.IsNullOrEmpty(SoundOnPositiveEvent))
          {
            GluiSoundSender.SendGluiSound(SoundOnPositiveEvent, this.gameObject);
          }
          break;
        case Popup.SoundTypeEnum.Negative:
          if (!string.IsNullOrEmpty(SoundOnNegativeEvent))
          {
            GluiSoundSender.SendGluiSound(SoundOnNegativeEvent, this.gameObject);
          }
          break;
      }

      // A ButtonOptions value that is not listed leaves all four buttons as they were.
      switch (popupParams.Buttons)
      {
        case Popup.ButtonOptions.YesNo:
          YesButton.gameObject.SetActive(true);
          NoButton.gameObject.SetActive(true);
          OKButton.gameObject.SetActive(false);
          CancelButton.gameObject.SetActive(false);
          break;
        case Popup.ButtonOptions.Ok:
          YesButton.gameObject.SetActive(false);
          NoButton.gameObject.SetActive(false);
          OKButton.gameObject.SetActive(true);
          CancelButton.gameObject.SetActive(false);
          break;
        case Popup.ButtonOptions.Cancel:
          YesButton.gameObject.SetActive(false);
          NoButton.gameObject.SetActive(false);
          OKButton.gameObject.SetActive(false);
          CancelButton.gameObject.SetActive(true);
          break;
        case Popup.ButtonOptions.OkCancel:
          YesButton.gameObject.SetActive(false);
          NoButton.gameObject.SetActive(false);
          OKButton.gameObject.SetActive(true);
          CancelButton.gameObject.SetActive(true);
          break;
        case Popup.ButtonOptions.None:
          YesButton.gameObject.SetActive(false);
          NoButton.gameObject.SetActive(false);
          OKButton.gameObject.SetActive(false);
          CancelButton.gameObject.SetActive(false);
          break;
      }

      if (popupParams.ForceInputExclusive)
      {
        SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer(this.gameObject, 200, InputLayerType.Exclusive);
        this.gameObject.transform.localPosition = new Vector3(0, 0, -1200f);
      }
    }

    void OnDisable()
    {
      // The popup closes only while it is marked as showing and the application has not shut down,
      // so OnDoneAction runs here when a showing popup is disabled.
      if(Popup.IsShowingPopup && !ApplicationUtilities.HasShutdown)
        CloseCurrentPopup();
    }

    void CloseCurrentPopup()
    {

      if (popupParams == null)
        return;

      if (popupParams.ForceInputExclusive)
      {
        SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(this.gameObject, 200);
        this.gameObject.transform.localPosition = Vector3.zero;
      }
      
      // popupParams is checked again after the callback, in case the callback cleared it.
      if (popupParams.OnDoneAction != null)
      {
        popupParams.OnDoneAction(popupResult);
        if (popupParams != null)
          popupParams.OnDoneAction = null;
      }

      // Clearing the parameters makes a second CloseCurrentPopup a no-op, so each popup's callback
      // runs at most once.
      popupParams = null;
      Popup.IsShowingPopup = false;
    }

    public void SendResult(Popup.PopupResult result)
    {
      popupResult = result;

      PopupParams nextPopupParams = Popup.NextPopup;

      // For the last popup in the chain, the close action is sent; the callback runs later from
      // OnDisable with the result stored above.
      if (nextPopupParams == null)
      {
        GluiActionSender.SendGluiAction(ActionToClose, this.gameObject, null);
        return;
      }

      // For chained popups, the current callback runs right away with this result, and the next
      // parameters are then shown without disabling the GameObject.
      CloseCurrentPopup();
      popupParams = nextPopupParams;
      ShowNextPopup();

      Animation anim = this.gameObject.GetComponentInChildren<Animation>();
      if (anim != null)
      {
        anim.Play();
      }
    }

    /// <summary>
    /// Checks run in the order Yes, No, OK, Cancel, so if two buttons share a release action, the
    /// first match wins.
    /// </summary>
    public bool HandleAction(string action, GameObject sender, object data)
    {
      if (action == YesButton.FirstOnReleaseAction)
      {
        SendResult(Popup.PopupResult.Yes);
        return true;
      }
      
      if (action == NoButton.FirstOnReleaseAction)
      {
        SendResult(Popup.PopupResult.No);
        return true;
      }

      if (action == OKButton.FirstOnReleaseAction)
      {
        SendResult(Popup.PopupResult.Ok);
        return true;
      }

      if (action == CancelButton.FirstOnReleaseAction)
      {
        SendResult(Popup.PopupResult.Cancel);
        return true;
      }

      return false;
    }
  }
}
