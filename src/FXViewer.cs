/*
 * Previews a particle effect chosen by FXKey over a green reference grid. Start initializes the
 * data bundles, draws the grid around SpawnPoint and loads the effect, and GenerateNewFX shuts the
 * current pool down before loading again. SetupFX copies the inspector settings onto an FXObject
 * and builds a SimpleFXManager pool of PoolSize under this object, which Spawn, StopAll and
 * IsPlaying then act on.
 */
using UnityEngine;

public class FXViewer : MonoBehaviour
{
    public GameObject SpawnPoint;
    [DataBundleSchemaFilter(typeof(FXSchema), false)]
    [HideInInspector]
    public DataBundleRecordKey FXKey;
    public int PoolSize = 5;
    public bool RandomRotate;
    public bool DynamicallyScale;
    public Vector3 RotationAxis = Vector3.forward;
    public Vector2 MinMaxScale = Vector2.one;
    private FXObject mFxObject = null;
    private SimpleFXManager mFxManager = null;
    private SpawnFxParams mSpawnFxParams = null;

    void Start()
    {
        DataBundleRuntime.Initialize();
        GenerateGrid();
        GenerateNewFX();
    }
    
    public void GenerateGrid()
    {
        Vector3 vecCenter = SpawnPoint.transform.position;
        float fMaxLength = 20;
        float fLineSpacing = 1.0f;

        GameObject objGrid = new GameObject("Grid");
        objGrid.transform.parent = gameObject.transform;

        // Offsets run from -20 to 20 in steps of 1, which is 41 values, each adding two
        // perpendicular lines, so the grid holds 82 LineRenderers under one Grid object.
        for(float fOffset = -fMaxLength; fOffset < (fMaxLength + fLineSpacing); fOffset+= fLineSpacing)
        {
            CreateGridLine(objGrid, vecCenter, Vector3.right, Vector3.forward, fMaxLength, fOffset );
            CreateGridLine(objGrid, vecCenter, Vector3.forward, Vector3.right, fMaxLength, fOffset );
        }
    }

    /// <summary>
    /// vecDirection shifts the line fOffset away from vecCenter and vecDepth sets its run,
    /// fLineLength each way, so each grid line is 40 units long. With direction right and depth
    /// forward, the line sits at an x offset and spans z.
    /// </summary>
    public void CreateGridLine( GameObject objGrid, Vector3 vecCenter, Vector3 vecDirection, Vector3 vecDepth, float fLineLength, float fOffset )
    {
        GameObject line = new GameObject( "Line" );
        line.transform.parent = objGrid.transform;
        LineRenderer lineRenderer = ((LineRenderer)line.AddComponent(typeof(LineRenderer)));
        // Each line gets its own new Material.
        lineRenderer.material = new Material( Shader.Find("Particles/Additive") );
        Color c1 = new Color(000.0f,125.0f, 000.0f);
        Color c2 = new Color(000.0f,230.0f, 000.0f);
        lineRenderer.SetColors(c1,c2);
        lineRenderer.SetWidth(0.05f,0.05f);
        lineRenderer.SetVertexCount(2);

        Vector3 vecPosition;
        vecPosition = new Vector3();

        Vector3 vecPositionCenter = vecCenter + vecDirection * fOffset;
        vecPosition = vecPositionCenter + (-vecDepth * fLineLength);
        lineRenderer.SetPosition(0, vecPosition);
        vecPosition = vecPositionCenter + (vecDepth * fLineLength);
        lineRenderer.SetPosition(1, vecPosition);
    }
	
	public void GenerateNewFX()
    {
        ShutdownFX();
        SetupFX(FXKey);
    }

    protected void SetupFX(DataBundleRecordKey key)
    {
        // A missing or empty key leaves nothing loaded, so FXIsLoaded stays false and the spawn
        // calls do nothing.
        if(key == null || string.IsNullOrEmpty(key.Key))
            return;

        mFxObject = FXObject.Create(key);
        mFxObject.RandomRotate = RandomRotate;
        mFxObject.RotationAxis = RotationAxis;
        mFxObject.DynamicallyScale = DynamicallyScale;
        mFxObject.MinScale = MinMaxScale.x;
        mFxObject.MaxScale = MinMaxScale.y;

        mFxManager = new SimpleFXManager(mFxObject, this.gameObject, PoolSize);
        // Created last; Spawn, StopAll and IsPlaying treat its presence as the sign that the pool
        // exists.
        mSpawnFxParams = new SpawnFxParams();
    }

    protected void ShutdownFX()
    {
        if(mFxManager != null)
        {
            mFxManager.Shutdown();
            mFxManager = null;
        }
        if(mFxObject != null)
        {
            mFxObject = null;
        }
    }

    public void Spawn()
    {
        if(mSpawnFxParams == null)
            return;
        // The parameters object is reused between spawns, so it is reset before only the position
        // is set.
        SpawnFxParams.Reset(mSpawnFxParams);
        mSpawnFxParams.Position = SpawnPoint.transform.position;
        mFxManager.Spawn(mSpawnFxParams);
    }

    public void StopAll()
    {
        if(mSpawnFxParams == null)
            return;
        mFxManager.StopAll();
    }

    public bool IsPlaying()
    {
        if(mSpawnFxParams == null)
            return false;

        return mFxManager.IsPlaying();
    }

    public bool FXIsLoaded()
    {
        if(mFxObject != null )
            return true;
        return false;
    }

}
