/*
 * Moves a newly created AICharacter along the AI rail, advancing the rail parameter 0.1 per second
 * so a pass takes ten seconds, then restarting at 0.
 */
using UnityEngine;

public class AIUnitTest_Rail : MonoBehaviour {

	private float fT;

	private AICharacter ai;

	void Start() {
		DataBundleRuntime.Initialize();
		ai = (AICharacter) this.gameObject.AddComponent( typeof( AICharacter ) );
		ai.Initialize( "100", "100.100.100.100", "1.100.1", "0.000.0", null );
		ai.SetPosition(Vector3.zero);
		SingletonMonoBehaviour<RailSet>.Instance.GetAIRail().Initialize();
	}

	void Update() {

		if( fT >= 1.0f ) fT = 1.0f;
		ai.SetPosition(SingletonMonoBehaviour<RailSet>.Instance.GetAIRail().GetPositionAtT(fT));
		if( fT >= 1.0f ) fT = 0.0f;
		else fT += 0.1f * Time.deltaTime;
	}
}
