using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets the inherited BaseMap callbacks run in the editor as well as in play.
/// </summary>
[ExecuteInEditMode]
public class CampaignMap : BaseMap {

}
