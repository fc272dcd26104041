/*
 * Test behaviour that initializes the data bundle, attaches an AICharacter built from fixed UIDs
 * with no location, and copies the spawn point's position and rotation onto it every frame.
 */
using UnityEngine;

public class AIUnitTest_Load : MonoBehaviour 
{
	public GameObject AISpawnPoint;
	AICharacter ai;	
	
	// Use this for initialization
	void Start () 
	{
		DataBundleRuntime.Initialize();

		ai = this.gameObject.AddComponent(typeof (AICharacter)) as AICharacter;        
        ai.Initialize("100", "100.100.100.100", "1.100.1", "0.000.0", null);
		ai.SetPosition ( AISpawnPoint.transform.position );
		ai.SetRotation ( AISpawnPoint.transform.rotation );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ai != null)
		{
			ai.SetPosition ( AISpawnPoint.transform.position );
			ai.SetRotation ( AISpawnPoint.transform.rotation );
		}
	}
}
