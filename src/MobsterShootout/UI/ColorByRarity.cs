/*
 * Tints a widget with the color that a rarity color record gives for a rarity. Records are loaded
 * once per key and kept in a static dictionary shared by all instances. Awake falls back to a
 * GluiSprite on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MobsterShootout.UI
{
	[AddComponentMenu("Menus/Color By Rarity")]
	[ExecuteInEditMode]
	public class ColorByRarity : MonoBehaviour
	{
		/// <summary>
		/// The sprite to color.
		/// </summary>
		public GluiWidget SpriteToColor;

		/// <summary>
		/// The color key.
		/// </summary>
		[DataBundleSchemaFilter(typeof(RarityColorSchema), false)]
		[HideInInspector]
		public DataBundleRecordKey ColorKey;

		/// <summary>
		/// Does nothing without a sprite or a key, or when the record comes back null.
		/// </summary>
		public void SetRarity(int rarity)
		{
			if(this.SpriteToColor != null && !DataBundleRecordKey.IsNullOrEmpty(this.ColorKey))
			{
				RarityColorSchema schema = this.GetSchema(this.ColorKey);
				if(schema != null)
				{
					this.SpriteToColor.Color = schema.ColorForRarity(rarity);
				}
			}
		}

		#region Monobehaviour Methods and Members
		private void Awake()
		{
			if(this.SpriteToColor == null)
			{
				this.SpriteToColor = this.GetComponent< GluiSprite >();
			}
		}

		#endregion

		#region Caching all the schemas for multiple instantiated ColorByRarity scripts
		/// <summary>
		/// Keyed by the key's string form; nothing here removes an entry.
		/// </summary>
		public static Dictionary< string, RarityColorSchema > schemas = new Dictionary<string, RarityColorSchema>();

		/// <summary>
		/// The first call for a key initializes the record and stores it, even if that is null;
		/// later calls return the stored value.
		/// </summary>
		private RarityColorSchema GetSchema(DataBundleRecordKey key)
		{
			string keyString = key.ToString();
			if(!ColorByRarity.schemas.ContainsKey(keyString))
			{
				ColorByRarity.schemas[keyString] = key.InitializeRecord<RarityColorSchema>();
			}

			return ColorByRarity.schemas[keyString];
		}
		#endregion
	}


}
