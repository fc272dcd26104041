using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataBundleTests
	{
		public DataBundleTests()
		{
			PlayerLoop.Reset();
			DataBundleRuntime.Initialize();
		}

		[Fact]
		public void MenuGroupLinksItsItemRecords()
		{
			PersistentMenuGroupSchema group = DataBundleRuntime.Instance.InitializeRecord<PersistentMenuGroupSchema>("PersistentMenuGroups.Main");
			PersistentMenuItemSchema item = group.Item2.InitializeRecord<PersistentMenuItemSchema>();
			Assert.Equal("Inventory", item.Key);
			Assert.Equal("Menu_Inventory_Request", item.ButtonAction);
			Assert.Equal("LocalizedStrings", item.Name.Table);
			Assert.True(DataBundleRecordKey.IsNullOrEmpty(group.Item5));
		}

		[Fact]
		public void BlankCellsTakeTheSchemaDefaults()
		{
			LoadScreenElementSchema[] elements = new DataBundleRecordTable("DefaultLoadScreenElements").InitializeRecords<LoadScreenElementSchema>();
			Assert.Equal(1f, elements[0].ScaleX);
			Assert.True(elements[0].Shrink);
			Assert.Equal(-100f, elements[0].PositionY);
			Assert.Equal(Color.white, elements[0].TextColor);
		}

		[Fact]
		public void MissingRecordOrTableGivesNull()
		{
			Assert.Null(DataBundleRuntime.Instance.InitializeRecord<PersistentMenuItemSchema>("PersistentMenuItems", "Nothing"));
			Assert.Null(DataBundleRuntime.Instance.InitializeRecord<PersistentMenuItemSchema>("NoSuchTable.Map"));
			Assert.Empty(DataBundleRuntime.Instance.InitializeRecords<PersistentMenuItemSchema>("NoSuchTable"));
		}

		[Fact]
		public void DottedUidKeyIsFoundWithAndWithoutItsTablePrefix()
		{
			GunAssetSchema shotgun = GunAssetSchema.GetGunAssetsFromUid("1.101.3");
			Assert.Equal("1.101", shotgun.uidKey);
			Assert.Equal("Shotgun", shotgun.visuals.Key);
			Assert.Equal("1.101", DataBundleRuntime.Instance.InitializeRecord<GunAssetSchema>("GunAssetTable", "1.101").uidKey);
			Assert.Equal("default", GunAssetSchema.GetGunAssetsFromUid("1.999.3").uidKey);
		}
	}
}
