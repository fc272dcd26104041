/*
 * Keeps the more-games badge on the bottom persistent menu up to date. Enabling the menu and both
 * static callbacks go through CheckMoreGamesBadge, which reaches the live singleton instance, if
 * one exists, and refreshes the sprite and its text.
 */
using System;
using MobsterShootout.UI;
using UnityEngine;

namespace MobsterShootout.UI
{
public class BottomPersistentMenuBankController : SingletonMonoBehaviour<BottomPersistentMenuBankController>
{
	public GluiSprite		moreGamesSprite;
	public GluiText			moreGamesSpriteText;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	void OnEnable()
	{
		CheckMoreGamesBadge();
		
	}
	
	private static bool registeredForPlayhavenClose = false;
	
	private static void OnPlayhavenDismiss(string placement)
	{
		CheckMoreGamesBadge();
	}
	
	private static void OnPlayhavenBadgeUpdate(int requestId, string badge)
	{
		CheckMoreGamesBadge();
	}
	
	/// <summary>
	/// This is static so the callbacks can run without an instance reference; it does nothing when
	/// no controller exists.
	/// </summary>
	private static void CheckMoreGamesBadge()
	{
		if (SingletonMonoBehaviour<BottomPersistentMenuBankController>.Exists) 
		{
			SingletonMonoBehaviour<BottomPersistentMenuBankController>.Instance.UpdateMoreGamesBadge();
		}
	}
	
	private void UpdateMoreGamesBadge()
	{
		// Both fields must be assigned, or the badge is left untouched.
		if (moreGamesSpriteText != null && moreGamesSprite != null) 
		{
			string strNotifications = "1";
	
			if( String.IsNullOrEmpty(strNotifications) )
			{
				moreGamesSpriteText.Text = null;
				moreGamesSprite.gameObject.SetActive(false);
			}
			else
			{
				moreGamesSprite.gameObject.SetActive(true);
				moreGamesSpriteText.Text = strNotifications;
			}
		}
	}
}
}
