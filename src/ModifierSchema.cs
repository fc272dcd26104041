using System;
using System.Reflection;
using LogLevel = DataBundleRuntime.LogLevel;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Its weight for IWeightedObject is Spawn_Weight.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ModifierSchema : IWeightedObject
{
    [DataBundleKey]		public int UID;

                        public string Name;
    [DataBundleSchemaFilter(typeof(TaggedString))]
    [DataBundleField(ColumnWidth = 200)]
    public DataBundleRecordKey NameFormatKey;

    public float Power;			//Global Stat
    public float Power_Percent;	//Global Stat

    public float Damage;		//Gun Stat
    public float Damage_Percent;//Gun Stat

    public float Health;		//Armor Stat
    public float Health_Percent;//Armor Stat

    public float Accuracy;		//Gun Stat
    public float Accuracy_Percent;//Gun Stat

    public float Fire_Rate;		//Gun Stat
    public float Fire_Rate_Percent;//Gun Stat

    public float Recoil;		//Gun Stat
    public float Recoil_Percent;//Gun Stat

    public float Ammo;          //Gun Stat
    public float Ammo_Percent;  //Gun Stat

    public int Min_Rarity;
    public int Max_Rarity;
    
    public int Spawn_Weight;


    [DataBundleSchemaFilter(typeof(SpecialModifierSchema))]
    public DataBundleRecordKey Special;

    public float Special_Value;
    public float Special_Value_B;

    [DataBundleSchemaFilter(typeof(SpecialModifierSchema))]
    public DataBundleRecordKey Special2;

    public float Special_Value_2;
    public float Special_Value_2B;


    //--------------------------
    private string processedName = null;


    /// <summary>
    /// Spawn_Weight is converted from int to float.
    /// </summary>
    public float GetWeight()
    {
        return Spawn_Weight;
    }

    /// <summary>
    /// The name is built on first read and cached, so later changes to fields or strings do not
    /// show up in it.
    /// </summary>
    public string LocalizedName
    {
        get
        {
            if( processedName == null )
            {
                ProcessName();
            }

            return processedName;
        }
    }

    private void ProcessName()
    {
        string formatString = StringUtils.GetStringFromStringRef(NameFormatKey);

        // If the format key gives nothing, the raw Name is used instead.
        if( string.IsNullOrEmpty(formatString) )
        {
            Debug.LogWarning( string.Format("NameFormatKey returns null or empty string for modifier '{0}'!", Name ) );
            if( string.IsNullOrEmpty( processedName ) )
            {
                processedName = Name;
            }
            return;
        }
	

        //regex pattern to parse this modifier schema format style: {[PropertyName]:N2}
        const string pattern = @"\{(?<PropertyBlock>\[(?<Property>\w+)\])(?::\w.?)?}";
	

        //find all of the tokens in the format string. [ie. "{[Power]:N2} Power"]
        Regex regex = new Regex( pattern );
        MatchCollection matches = regex.Matches(formatString);

        // Start with the original format string.
        processedName = formatString; 

        // Assemble the new string.
        foreach (Match match in matches)
        {
            // Move to the next match in the collection.
            if (!match.Success)
            {
                Debug.LogWarning(string.Format("Unsuccessful match found!"));
                continue;
            }

            // Get the property block and the property name.
            if (!match.Groups["PropertyBlock"].Success)
            {
                Debug.LogWarning("'PropertyBlock' group match was not successful!");
                continue;
            }

            if (!match.Groups["Property"].Success)
            {
                Debug.LogWarning("'Property' group match was not successful!");
                continue;
            }

            // Grab the pattern value.
            var token = match.Value;
		
            //remove the property block and format specifier and replace it with {0}
            token = token.Replace(match.Groups["PropertyBlock"].Value, "0");

            //get the value for this property on this modifier
            token = string.Format(token, ValueForProperty(match.Groups["Property"].Value));

            //replace the format string properties with real values
            processedName = processedName.Replace(match.Value, token);

        }

        //last fallback if the name just doesn't exist
        if( string.IsNullOrEmpty( processedName ) )
        {
            processedName = Name;
        }
    }

    // Use reflection to get the value of a field, given the name of the field as a string.
    private object ValueForProperty(string propertyName)
    {
        // GetField finds only public fields by exact name; a token that names a property or a
        // private field resolves to empty.
        var field = this.GetType().GetField(propertyName);

        if(field != null)
        {
            return field.GetValue(this);
        }

        // An unknown name formats as empty, so a token such as {[Foo]:N2} drops out of the name
        // entirely.
        return string.Empty;
    }
}
