using UnityEngine;

/// <summary>
/// Pooled damage number. After Show it drifts, fades and shrinks for FloatingTextManager.lifetime
/// seconds, then hides itself until it is shown again.
/// </summary>
public class FloatingText : MonoBehaviour {

	FloatingTextStyleSchema styleRef;
	
	public GluiSprite sprite;
	public GluiText text;
	
	Color color;
	Vector3 position;
	Vector3 velocity;	
	float currentLifetime;
	float colorT;
	float scaleInT;
	float scaleOutT;
	
	bool Alive {
		get {
			//if object is not instantiated, or style is not set
			if(text == null || styleRef == null) {
				return false;
			}
			//if current lifetime is within lifetime
			if(currentLifetime < FloatingTextManager.lifetime) {
				return true;
			}
			return false;	
		}
	}
	
	// Use this for initialization
	void Start () {
		repairLinks();
		
		// Hides visuals only once the text link exists, so a pooled floater that has not been
		// shown stays invisible.
		if(!Unsafe())
		{
			DisableVisuals();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		//if text is unsafe, attempt to repair
		if(Unsafe()) {
			repairLinks();	
			//if still unsafe, don't update
			if(Unsafe()) {
				return;	
			}
		}
		
		//if object is not alive; return		
		if(!Alive) {
			return;	
		}		
		//update
		updateLifetime();
		// On low quality the fade is skipped, so the text keeps its start color until it is
		// hidden.
		if( PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low )
		updateColor();
		updateVelocity();
		updatePosition();
		updateVisibility();
		updateScale();
	}
	
	void updateColor() {
		//if color fade threshold has passed
		if(colorT > 0) {
			//set color
			color = styleRef.getStartCol() + (styleRef.getColorDiff() * colorT);
			//set color on text
			text.Color = color;
			if(sprite != null) {
				sprite.Color = new Color(sprite.Color.r, sprite.Color.g, sprite.Color.b, color.a);
			}
		}
	}
	
	void updateVelocity() {
		//air drag
		velocity -= (styleRef.friction * velocity) * Time.deltaTime;
		velocity += styleRef.getGravity() * GameTimeManager.GetGlobalDeltaTime();
		
	}
	
	void updatePosition() {
		// Velocity is in the floater's local space. Show turns the floater to face the gun camera,
		// so positive z moves toward the camera.
		Vector3 finalVelocity = transform.rotation * velocity;
		position += finalVelocity * GameTimeManager.GetGlobalDeltaTime();
		transform.position = position;
	}
	
	void updateScale() {
		// Size is the smaller of the grow-in and shrink-out factors times scaleBase, floored at
		// 0.1. Example: scaleBase 2, scaleInT 0.5 and scaleOutT 1 give 1.0.
		float t = Mathf.Min(scaleInT, scaleOutT) * styleRef.scaleBase;
		t = Mathf.Max(0.1f, t);
		
		if(sprite != null) {
			sprite.Size = new Vector2(t,t);
		}
		text.Size = new Vector2(t,t);
	}
	
	void updateLifetime() {
		currentLifetime += GameTimeManager.GetGlobalDeltaTime();
		
		//color fade color
		colorT = currentLifetime > styleRef.fadeDelay 
				 ? (currentLifetime - styleRef.fadeDelay) / (FloatingTextManager.lifetime - styleRef.fadeDelay)
				 : 0;
		//scale in
		scaleInT = currentLifetime < styleRef.scaleInThreshold
				   ? currentLifetime / styleRef.scaleInThreshold
				   : 1;
		//scale out	
		scaleOutT = currentLifetime > styleRef.scaleOutThreshold
				  ? 1 - ((currentLifetime - styleRef.scaleOutThreshold) / (FloatingTextManager.lifetime - styleRef.scaleOutThreshold))
				  : 1;
	}
	
	void updateVisibility() {
		if(styleRef != null) {
			if(FloatingTextManager.lifetime <= currentLifetime && text != null) {
				DisableVisuals();
			}
		}	
	}
	
	public void Show(string msg, Vector3 pos, FloatingTextStyleSchema style) {
		//if text is null, attempt repair
		if(text == null) {
			text = GetComponentInChildren<GluiText>();	
		}
		
		//set layer
		text.gameObject.layer = 0;		
		//set material queue so won't be ocluded by HUD
		text.gameObject.renderer.sharedMaterial.renderQueue = 3000;
		
		text.gameObject.renderer.enabled = true;
		text.Text = msg;
		text.Color = style.getStartCol();
		if(sprite != null) {
			sprite.gameObject.renderer.enabled = true;
			if(style.textureAtlasKey != null) {
				sprite.ApplyGluiAtlasedTexture((string)style.textureAtlasKey);
			}
			sprite.Color = new Color(sprite.Color.r, sprite.Color.g, sprite.Color.b, style.getStartCol().a);
		}
		
		position = pos;
		// Alive stays false until a style is set, so Update does nothing for a floater that was
		// never shown.
		styleRef = style;
		// Resetting the age is what makes a reused pool instance alive again.
		currentLifetime = 0;
		
		Vector3 diff = style.getVelocityDiff();
		//randomize movement direction somewhat
		Vector3 randomizedDiff = new Vector3(diff.x * Random.Range(0.0f, 1.0f),
									 		 diff.y * Random.Range(0.0f, 1.0f),
											 diff.z * Random.Range(0.0f, 1.0f));
		velocity = style.getInitialVelocityMin() + randomizedDiff;
		
		Camera camera = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.GunCamera;
		Vector3 dirToCamera = camera.transform.position - pos ;
		dirToCamera = dirToCamera.normalized;
		Quaternion rotation = Quaternion.LookRotation(dirToCamera);
		transform.rotation = rotation;
	}
	
	public void repairLinks() {
		if(text == null) {
			text = gameObject.GetComponentInChildren<GluiText>();	
		}
	}
	
	public bool Unsafe() {
		if( text == null )
		{
			return true;
		}
		return false;
	}
	
	protected void DisableVisuals()
	{
		text.gameObject.renderer.enabled = false;
		
		if( sprite != null ) {
			sprite.gameObject.renderer.enabled = false;	
		}
		
		//move off screen
		MoveOffscreen();
			
	}
	
	protected void MoveOffscreen() {
		//move off screen
		if( sprite != null ) {
			// Only the sprite is moved away; the text is hidden just by its disabled renderer.
			sprite.transform.position = Vector3.down*100.0f;	
		}
	}
}
