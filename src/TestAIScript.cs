using UnityEngine;

public class TestAIScript : MonoBehaviour
{
	AICharacter aiCharacter;

	// Use this for initialization
	void Start () 
	{
		// The data bundle is initialized first so that the records are ready before the character
		// is set up.
		DataBundleRuntime.Initialize();
		aiCharacter = (AICharacter)gameObject.AddComponent(typeof(AICharacter));
		aiCharacter.Initialize("100", "1.1.1.1", "1.2.3.4", "0", null );
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
