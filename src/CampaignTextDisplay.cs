/*
 * Fills a text field with one campaign string chosen by TextDisplayType: either the enemy display
 * name from the location schema, or an intro, victory or map intro string from its AI record. The
 * data comes through SetFightData or, on enable, from the combat context manager's current fight
 * when UseCurrentFightData is set. Setup gets the AI record from the location, and SetText picks
 * and resolves the string. An empty result leaves the field blank.
 */
using UnityEngine;

public class CampaignTextDisplay : CampaignDisplay
{
    public Type TextDisplayType;
    public GluiText TextField;
    public bool UseCurrentFightData = true;

    public enum Type
    {
        EnemyName,
        EnemyIntroFlavorText,
        VictoryFlavorText,
        MapIntroText1,
        MapIntroText2,
    };
    
    /// <summary>
    /// Fight info to draw the text from
    /// </summary>
    private LocationSchema mFightData;

    /// <summary>
    /// Initialize the campaign text from data
    /// </summary>
    /// <param name="fightData">the location schema to initialize with</param>
    public override void SetFightData(LocationSchema fightData)
    {
        mFightData = fightData;

        // Clearing first means that a location whose AI record comes back null leaves the field
        // blank instead of showing the previous fight's text.
        ResetText();
        
        Setup(mFightData);
    }
    
    private void OnEnable()
    {
        if (TextField == null)
        {
            return;
        }
        
        // Only use the data set if set
        if (UseCurrentFightData == false)
        {
            ResetText();
            return;
        }
        

        if (Singleton<CombatContextManager>.Exists == false || Singleton<CombatContextManager>.Instance.CurrentFightData == null)
        {
            return;
        }

        mFightData = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;

        if (mFightData == null)
        {
            return;
        }

        Setup(mFightData);
    }

    private void Setup(LocationSchema fightData)
    {
        // The AI record is taken from the location's AI field. A null result returns before
        // SetText, so the field keeps whatever it held.
        AISchema aiData = fightData.AI.InitializeRecord<AISchema>();
        if (aiData == null)
        {
            return;
        }

        SetText(fightData, aiData);
    }

    private void ResetText()
    {
        TextField.Text = string.Empty;
    }

    private void OnDisable()
    {
        // Dropped on disable so that the next enable reads the fight again from the combat context
        // manager.
        mFightData = null;
    }

    private void SetText(LocationSchema fightData, AISchema aiData)
    {
        string newText = string.Empty;

        if (fightData == null || aiData == null)
        {
            return;
        }
            
        switch (TextDisplayType)
        {
            case Type.EnemyName:
                newText = fightData.AIDisplayName.GetStringFromStringRef();
                break;
            case Type.EnemyIntroFlavorText:
                newText = aiData.IntroFlavorText.GetStringFromStringRef();
                break;
            case Type.VictoryFlavorText:
                newText = GetVictoryFlavorText(fightData, aiData);
                break;
            case Type.MapIntroText1:
                newText = aiData.MapIntroText1.GetStringFromStringRef();
                break;
            case Type.MapIntroText2:
                newText = aiData.MapIntroText2.GetStringFromStringRef();
                break;
        }

        // A null lookup becomes an empty string, so the field is never given null.
        if (string.IsNullOrEmpty(newText))
        {
            newText = string.Empty;
        }

        // The field's own localization is switched off before assigning, because newText has
        // already gone through GetStringFromStringRef.
        if(TextField.Localize)
        {
            TextField.Localize = false;
        }

        TextField.Text = newText;
    }

    /// <summary>
    /// While the tutorial branch WelcomeToTheGame is running, the tutorial victory message is
    /// returned whatever the match result. The branch name is compared case-insensitively by
    /// lowering both sides. Otherwise PlayerWon selects the player win text, and every other result
    /// selects the enemy win text. An empty lookup is replaced by a placeholder that names the AI,
    /// so the result is never empty: for example, an AIName of Bandit gives Needs Custom "Bandit"
    /// Player Win Text!
    /// </summary>
    public string GetVictoryFlavorText(LocationSchema fightData, AISchema aiData)
    {

        if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists
           && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
        {
            string currentTutorialName =
                SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName.ToLower();

            if (currentTutorialName == ( "WelcomeToTheGame".ToLower() ))
            {
                return "LocalizedStrings.Tutorial_Victory_Message".GetStringFromStringRef();
            }
        }

        ShootoutManager.MatchResult matchresult = SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult;
        if (matchresult == ShootoutManager.MatchResult.PlayerWon)
        {
            string strPlayerWinFlavorText = aiData.PlayerWinFlavorText.GetStringFromStringRef();

            if (string.IsNullOrEmpty(strPlayerWinFlavorText))
            {
                strPlayerWinFlavorText = ("Needs Custom \"" + aiData.AIName + "\" Player Win Text!");
            }

            return strPlayerWinFlavorText;
        }
        string strEnemyWinFlavorText = aiData.EnemyWinFlavorText.GetStringFromStringRef();

        if (string.IsNullOrEmpty(strEnemyWinFlavorText))
        {
            strEnemyWinFlavorText = ("Needs Custom \"" + aiData.AIName + "\" Enemy Win Text!");
        }

        return strEnemyWinFlavorText;
    }
}
