/*
 * Spawns one event banner from a prefab when the header wakes and places it under a marker. Each
 * time the header is enabled, the banner is filled from the current region's event schema, with
 * its buttons locked. The banner is destroyed with the header during play.
 */
using MobsterShootout.UI;
using UnityEngine;

public class LocalEventsMapHeader : SafeEnable_Monobehaviour
{
    public GameObject EventBannerPrefab;
    public Transform BannerMarker;
    private EventBannerItemController banner;

    public void Awake()
    {
        if (EventBannerPrefab != null)
        {
            GameObject instance = Instantiate(EventBannerPrefab) as GameObject;
            if (instance != null)
            {
                banner = instance.GetComponent<EventBannerItemController>();
                if (BannerMarker != null)
                {
                    // Local position and scale are reset after reparenting, so the banner sits at
                    // the marker's origin at unit size whatever transform the prefab had.
                    banner.transform.parent = BannerMarker.transform;
                    banner.transform.localPosition = Vector3.zero;
                    banner.transform.localScale = Vector3.one;
                }
            }
        }
    }

    public void OnDestroy()
    {
        if (Application.isPlaying == false)
            return;

        if (banner != null)
        {
            Destroy(banner.gameObject);
        }
    }

    public override void OnSafeEnable()
    {
        if (banner != null)
        {
            var regionData = Singleton<CombatContextManager>.Instance.CurrentRegionData;
            // The flag is set on the region's schema object itself before the banner reads it.
            regionData.EventSchema.UseLeftArtIcon = true;
			
			banner.SetGluiCustomElementData(regionData.EventSchema);
			banner.AllowButtonInput(false);
			banner.AllowButtonUpdate(false);
        }
    }
}
