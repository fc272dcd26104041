using UnityEngine;
using System.Collections.Generic;

// This is the glue between saveload and cloud storage.  This is where we decide on local vs cloud saves.
//
// It is also responsible for deciding whether we link to a social account, and doing the one time
//  question for that.

public class SaveLoadConflictManager : SingletonSpawningMonoBehaviour<SaveLoadConflictManager>
{
	public static readonly string TableName = "SvLdConMgrTbl";
	
	
	/// <summary>
	/// Settings for one run of the flow; saveLoadObject must be non-null because it is used without
	/// checks.
	/// </summary>
	public class Init
	{
		// may/maynot be valid - null if we are not logged into social account.
		public string	socialUserID;
		
		// locally loaded on this device.  MUST BE VALID
		public GripSaveLoad.SaveLoadObject	saveLoadObject;
		
		public bool	askOneTimeLinkToSocialAccountQuestion = true;
		
		public bool requireSocialUserIDToUploadToCloud = true;
	}
	
	
	public void DoSocialBasedSaveLoadInitialization(Init init)
	{
		DoSocialBasedSaveLoadInitializationImpl(init);
	}
	
	public bool IsDone
	{
		get
		{
			return state == EState.Done;
		}
	}
	
	public bool ShouldAskOneTimeLinkToSocialAccountQuestion
	{
		get
		{
			return state == EState.AskOneTimeLinkToSocialAccountQuestion_WaitForResult;
		}
		
	}
	
	public void Set_LinkToSocialAccount(bool linkToSocialAccount)
	{
		this.linkToSocialAccount = linkToSocialAccount;
		// The state machine advances on the next Update once this holds a value.
		IsCheckingForOtherSaveGames = true;
	}
	
	public bool IsCheckingForOtherSaveGames
	{
		get;
		private set;
	}
	
	public ConnectionManager.Record OurMainTableRecord
	{
		get;
		private set;
	}
	
	public ConnectionManager.Record OtherMainTableRecord
	{
		get;
		private set;
	}
	
	
	public GripSaveLoad.SaveLoadObject OtherSaveLoadObject
	{
		get;
		private set;
	}
	
	public void ChooseSaveGame(ConnectionManager.EChoice choice)
	{
		conflictChoice = choice;
	}


	
	public static bool LinkToSocialAccount(GripSaveLoad.SaveLoadObject saveLoadObject)
	{
		// Reads the answer stored by the one-time question; false when never set.
		return saveLoadObject.GetBool(TableName, "LinkToSocialAccount");
	}
	
	
	/// <summary>
	/// Runs top to bottom; only the question and the cloud check can be skipped straight to Finish.
	/// </summary>
	private enum EState
	{
		Off,
		
		AskOneTimeLinkToSocialAccountQuestion_WaitForResult,
		
		CheckForOtherCloudSaveGame,
		CheckingForOtherCloudSaveGame,
		
		
		WaitingForConflictChoice,
		ResolvingChoice,
		
		Finish,
		Done,
	}
	
	private EState 	state = EState.Off;
	
	
	private Init init;
	
	private bool?	linkToSocialAccount;
	
	private ConnectionManager.EChoice? conflictChoice;
	
	
	public void DoSocialBasedSaveLoadInitializationImpl(Init init)
	{
		this.init = init;
		
		// Clear answers from an earlier run so a re-init waits for fresh ones.
		linkToSocialAccount = null;
		conflictChoice = null;
		
		
		enabled = true;
		IsCheckingForOtherSaveGames = false;
		
		
		
		ConnectionManager.Instance.RequireSocialUserIDToUploadToCloud = init.requireSocialUserIDToUploadToCloud;
		
		// make sure our social user id is getting saved - important for when we are yanking the cloud save underneath the player (caused by a link to social account command).
		init.saveLoadObject.SetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GameCenterID, init.socialUserID);
		
		
		// The question is asked only when enabled, never asked for this save, and logged in;
		// otherwise go straight to the cloud check.
		if(init.askOneTimeLinkToSocialAccountQuestion &&
			!init.saveLoadObject.GetBool(TableName, "AskedOneTimeLinkToSocialAccountQuestion") &&
			!string.IsNullOrEmpty(init.socialUserID))	// i.e. we are logged in!
		{
			state = EState.AskOneTimeLinkToSocialAccountQuestion_WaitForResult;
		}
		else
		{
			state = EState.CheckForOtherCloudSaveGame;
			IsCheckingForOtherSaveGames = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
		switch(state)
		{
		case EState.Off:
			// Nothing to do until an init call re-enables the component.
			enabled = false;
			break;

		case EState.AskOneTimeLinkToSocialAccountQuestion_WaitForResult:
			if(linkToSocialAccount != null)
			{
				init.saveLoadObject.SetBool(TableName, "LinkToSocialAccount", linkToSocialAccount.GetValueOrDefault());
				// Recorded on the save so the question is never asked again for it.
				init.saveLoadObject.SetBool(TableName, "AskedOneTimeLinkToSocialAccountQuestion", true);
				
				state = EState.CheckForOtherCloudSaveGame;
			}
			break;
		
		case EState.CheckForOtherCloudSaveGame:
			// Not linked means no cloud lookup at all.
			if(init.saveLoadObject.GetBool(TableName, "LinkToSocialAccount"))
			{
				// this bit must be on by default, but is a hack so that we don't hit this if they link
				// after a long time and actually have a valid remote save game...
				var firstTimeCheck = false;
				// Stays true until a resolved choice sets this flag in ResolvingChoice.
				if(!init.saveLoadObject.GetBool(TableName, "DidOneTimeCheckForExistingCloudSave"))
				{
					firstTimeCheck = true;
				}
				
				
				ConnectionManager.Instance.SocialUserID = init.socialUserID;
				ConnectionManager.Instance.CheckForOtherSaveGames(init.socialUserID, firstTimeCheck);
				state = EState.CheckingForOtherCloudSaveGame;
			}
			else
			{
				// we are not linked to the social account - no reason to report this anymore...
				state = EState.Finish;
			}
			break;
		
		case EState.CheckingForOtherCloudSaveGame:
			
			if(!ConnectionManager.Instance.IsCheckingForOtherSaveGames)
			{
				Debug.LogError("We should be checking for other save games at this point!  Debug!");
			}
		
			// Another save found means the player must choose; done with none found means nothing
			// to resolve.
			if(ConnectionManager.Instance.IsDone || ConnectionManager.Instance.RecordOfOtherSaveGame != null)
			{
				// disable any checking while we wait to resolve on the user's choice...
				
				if(ConnectionManager.Instance.RecordOfOtherSaveGame != null)
				{
					state = EState.WaitingForConflictChoice;
					
					
					// Snapshot of our main table so both records can be compared side by side.
					var record = init.saveLoadObject.GetSingleRecord(ConnectionManager.MainTableName);
					OurMainTableRecord = new ConnectionManager.Record();
					OurMainTableRecord.SetFromGripFields(record);
					
					OtherMainTableRecord = ConnectionManager.Instance.RecordOfOtherSaveGame;
				}
				else
				{
					state = EState.Finish;
				}
			}
			break;
		
		
		case EState.WaitingForConflictChoice:
			// Set through ChooseSaveGame; until then this state just waits.
			if(conflictChoice != null)
			{
				ConnectionManager.Instance.ChooseSaveGame(conflictChoice.GetValueOrDefault());
				state = EState.ResolvingChoice;
			}
			break;
		case EState.ResolvingChoice:
			if(ConnectionManager.Instance.IsDone)
			{
				// no matter what we are going to count this, even if there was a login/download error.
				// should only get here if the user chose one option or another.
			
				
				if(ConnectionManager.Instance.OtherSaveLoadObject != null)
				{
					// Adopted cloud save: mark everything dirty so the next save writes it all,
					// and restore descriptors and the social ID.
					OtherSaveLoadObject = ConnectionManager.Instance.OtherSaveLoadObject;
					
					
					// set dirty flags...
					OtherSaveLoadObject.SetAllDirty();
						
					
					// Always Never Forget - set the table descriptors in case units don't have them set first thing...
					var td = new GripSaveLoad.TableDescriptor(ConnectionManager.MainTableName, ConnectionManager.GetDefaultGripFields());
					OtherSaveLoadObject.SetTableDescriptors(td);
						
					
					OtherSaveLoadObject.SetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GameCenterID, init.socialUserID);
				}
				else
				{
					// there was probably a 'won't download cloud save game, due to etag mismatch while needing to create a new one
					// on the server...
					
					// so - update our local state with the potentially new login credentials...
					if(ConnectionManager.Instance.HaveNewLoginCredentials)
					{
						// No save came down, so keep any new credentials on the local save.
						SaveLoadHelper.SetLoginNameAndPassword(init.saveLoadObject, ConnectionManager.Instance.loginName, ConnectionManager.Instance.loginPassword);
					}
					else
					{
						// Hmm...  how could this be!?
						Debug.LogError("HaveNewLoginCredentials should have been true!!  Debug this!!");
					}
				}
				
				
				
				state = EState.Finish;
				
				// Set whatever the outcome, so the first-time check happens only once per save.
				init.saveLoadObject.SetBool(TableName, "DidOneTimeCheckForExistingCloudSave", true);
				
			}
			break;

		case EState.Finish:
			state = EState.Done;
			enabled = false;
			// Finish lasts one frame: it marks Done, stops Update and resets the connection state.
			ConnectionManager.Instance.Reset(true);
			break;
		}
	}
}
