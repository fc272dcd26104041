using UnityEngine;

namespace MobsterShootout.UI
{
	/// <summary>
	/// The tutorial's popup: a step's footer and body texts, placed where the step says. It stays in the scene for the
	/// whole game, registers itself with TutorialManager, and passes every Glui action on to it without taking it.
	/// </summary>
	public class Popup_TutorialController : GluiGlobalActionHandler
	{
		public GluiText FooterText;
		public GluiText BodyText;

		private void Awake()
		{
			SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetPopup(this);
		}

		public void Show(string footer, string body, Vector3 position)
		{
			FooterText.Text = footer;
			BodyText.Text = body;
			transform.localPosition = position;
			FooterText.Visible = true;
			BodyText.Visible = true;
		}

		public void Hide()
		{
			FooterText.Visible = false;
			BodyText.Visible = false;
		}

		public override bool HandleGlobalAction(string action, GameObject sender, object data)
		{
			// The boot's update check sends actions before TutorialManager.Init has read the tutorial's data.
			TutorialManager tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
			if (tutorial.TriggerTypes.Count > 0)
			{
				tutorial.HandleAction(action, sender, data);
			}
			return false;
		}
	}
}
