/*
 * Stores per-style floating text settings as separate float columns and repacks them into Vector3
 * and Color values on first use. Each getter calls initialize() while the initialized flag is
 * false, so callers can use any getter without setting anything up first. Calling initialize()
 * directly rebuilds the cached values from the current column values.
 */
using UnityEngine;

[DataBundleClass(Category="FX")]
public class FloatingTextStyleSchema
{
    [DataBundleKey] public FloatingTextManager.StyleEnum style;
    public float startColR;
    public float startColG;
    public float startColB;
    public float startColA;
    public float endColR;
    public float endColG;
    public float endColB;
    public float endColA;
    public float gravityX;
    public float gravityY;
    public float gravityZ;
    public float initialVelocityMinX;
    public float initialVelocityMinY;
    public float initialVelocityMinZ;
    public float initialVelocityMaxX;
    public float initialVelocityMaxY;
    public float initialVelocityMaxZ;
    public float scaleInThreshold;
    public float scaleOutThreshold;
    [DataBundleDefaultValue(1.0f)]
    public float scaleBase;
    public float fadeDelay;
    public float friction;
    [DataBundleField(ColumnWidth=300)]
    [DataBundleSchemaFilter(typeof(BriteviaAtlasedTextureSchema))]
    public DataBundleRecordKey textureAtlasKey;


    /// <summary>
    /// This flag and the private Vector3 and Color fields below are written only by initialize().
    /// </summary>
    private bool initialized = false;

    private Vector3 initialVelocityMin;
    private Vector3 initialVelocityMax;
    private Vector3 initialVelocityDiff;
    private Vector3 gravity;
    private Color startCol;
    private Color endCol;
    private Color colDelta;

    public void initialize()
    {
        
        this.initialVelocityMin =new Vector3(this.initialVelocityMinX,this.initialVelocityMinY,this.initialVelocityMinZ);
        this.initialVelocityMax = new Vector3(this.initialVelocityMaxX, this.initialVelocityMaxY, this.initialVelocityMaxZ);
        // The diff is max minus min on each axis. For example, min (0,1,0) and max (2,3,0) give
        // (2,2,0).
        this.initialVelocityDiff = new Vector3(this.initialVelocityMaxX - this.initialVelocityMinX, this.initialVelocityMaxY - this.initialVelocityMinY, this.initialVelocityMaxZ - this.initialVelocityMinZ);
        this.gravity = new Vector3(this.gravityX, this.gravityY, this.gravityZ);
        this.startCol = new Color(this.startColR, this.startColG, this.startColB, this.startColA);
        this.endCol = new Color(this.endColR, this.endColG, this.endColB, this.endColA);
        // colDelta is end minus start for each channel and can be negative; an alpha going from 1
        // to 0 gives -1.
        this.colDelta = new Color(this.endCol.r - this.startCol.r, this.endCol.g - this.startCol.g, this.endCol.b - this.startCol.b, this.endCol.a - this.startCol.a);


        this.initialized = true;

        // A scaleOutThreshold of zero or below is replaced with a value just under
        // FloatingTextManager.lifetime. This overwrites the loaded field itself, so any later call
        // to initialize keeps the replacement.
        if (this.scaleOutThreshold <= 0)
            this.scaleOutThreshold = FloatingTextManager.lifetime-.001f;

    }

    public Vector3 getInitialVelocityMin()
    {
        if(!this.initialized)
            this.initialize();

        return this.initialVelocityMin;
    }

    public Vector3 getInitialVelocityMax()
    {
        if(!this.initialized)
            this.initialize();

        return this.initialVelocityMax;
    }

    public Vector3 getVelocityDiff()
    {
        if(!this.initialized)
            this.initialize();

        return this.initialVelocityDiff;
    }

    public Vector3 getGravity()
    {
        if(!this.initialized)
            this.initialize();

        return this.gravity;
    }

    public Color getStartCol()
    {
        if(!this.initialized)
            this.initialize();

        return this.startCol;
    }

    public Color getEndCol()
    {
        if(!this.initialized)
            this.initialize();

        return this.endCol;
    }

    public Color getColorDiff()
    {
        if(!this.initialized)
            this.initialize();

        return this.colDelta;
    }

}
