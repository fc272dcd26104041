/*
 * Spawns a Resources effect prefab under this object and destroys the whole object after a
 * timeout. Each StartEffect overload works out a world position, from a viewport point, from the
 * cursor, or given directly, with Z set relative to the GluiCore camera, then resets the timer,
 * instantiates the effect on the Ortho layer and turns on Update's countdown.
 */
using UnityEngine;
#pragma warning disable 219

public class ScreenFX : MonoBehaviour 
{	
	private float m_fTimeOut;
	private float m_fCurrentTime;
	private bool  m_bUpdate;
	// Use this for initialization
	void Awake () 
	{
		m_fCurrentTime = 0;
		m_fTimeOut = 1.0f;
		m_bUpdate = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing counts down until StartEffect sets m_bUpdate; a negative timeout keeps the
		// effect forever.
		if ( !m_bUpdate || (m_fTimeOut < 0.0f) )
		{
			return;
		}

		// With a 1 second timeout the object goes on the first frame after the timer passes 1.
		if (m_fCurrentTime <= m_fTimeOut )
		{
			m_fCurrentTime += Time.deltaTime;
		}
		else
		{
			ObjectUtils.DestroyImmediate( gameObject );
		}
	}	
		
	public void StartEffect( string strFXName, Vector2 vecViewPortPosition, float fMaxTimeOut, bool bPersist, float fDistanceFromCamera )
	{
		Vector3 vecPos = GetWorldPosFromViewPortPos( vecViewPortPosition );
		// Z is placed fDistanceFromCamera along world Z from the GluiCore camera, replacing the Z
		// the conversion gave.
		vecPos.z = GluiCore.Camera.transform.position.z + fDistanceFromCamera;

		StartEffect( strFXName, vecPos, fMaxTimeOut, bPersist );

	}
	
	public void StartEffect( string strFXName, float fMaxTimeOut, bool bPersist, float fDistanceFromCamera )
	{
		Vector3 vecPos = GetWorldPosFromScreenPos();
		vecPos.z = GluiCore.Camera.transform.position.z + fDistanceFromCamera;
		
		StartEffect( strFXName, vecPos, fMaxTimeOut, bPersist );
		
	}
	
	public void StartEffect( string strFXName, Vector3 vecWorldSpacePosition, float fMaxTimeOut, bool bPersist )
	{		
		m_fCurrentTime = 0.0f;
		m_fTimeOut = fMaxTimeOut;

		if ( bPersist )
		{
			DontDestroyOnLoad( this );
		}
			
		SetupFX( strFXName, vecWorldSpacePosition );
		m_bUpdate = true;
	}

	
	private Vector3 GetWorldPosFromScreenPos()
	{
		Vector2 vecMousePos = new Vector2(0.0f, 0.0f);
		GluiCore.GetCursor(out vecMousePos);
		Vector3 vecPos = (Vector3)vecMousePos;
		vecPos = GluiCore.Camera.ScreenToWorldPoint( vecPos );

		return vecPos;
	}

	private Vector3 GetWorldPosFromViewPortPos( Vector2 vecVPPos )
	{
		Vector3 vecPos;
		vecPos = new Vector3();
		vecPos = GluiCore.Camera.ViewportToWorldPoint( (Vector3)vecVPPos );
		return vecPos;
	}

	private void SetupFX( string strFXName, Vector3 vecPosition )
	{		
		GameObject goLoadedFX = Resources.Load(strFXName) as GameObject;
		GameObject go = Instantiate( goLoadedFX, vecPosition, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		go.layer = LayerMask.NameToLayer("Ortho");

		// Only direct children get the Ortho layer; deeper descendants keep their own.
		int iChildrenCount = go.transform.GetChildCount();
		for ( int i = 0; i < iChildrenCount; ++i )
		{
			GameObject goChild = go.transform.GetChild( i ).gameObject;
			goChild.layer = LayerMask.NameToLayer("Ortho");
		}
	}
}
