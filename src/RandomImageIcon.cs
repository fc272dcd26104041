/*
 * Loads a texture into a sprite each time the icon is enabled, picking the resource path from a
 * list by the campaign node's icon index, and unloads the shared resource on destroy.
 */
using UnityEngine;

public class RandomImageIcon : MapIcon
{
    public string[] ImagePaths;
    public GluiSprite TextureDestination;

    private SharedResourceLoader.SharedResource mResource = null;
    public override void OnSafeEnable()
    {
        if (ImagePaths == null || ImagePaths.Length == 0 || TextureDestination == null)
        {
            return;
        }

        // IconIndex must fall within ImagePaths; the loaded resource is kept so OnDestroy can
        // unload it by its path.
        mResource = SharedResourceLoader.LoadAsset(ImagePaths[CampaignNode.IconIndex]);
        TextureDestination.Texture = mResource.Resource as Texture2D;
    }

    public override void OnDestroy()
    {
        if (ImagePaths == null)
        {
            return;
        }

        if (mResource != null)
        {
            SharedResourceLoader.UnloadAsset(mResource.Path);
        }

        base.OnDestroy();
    }
}
