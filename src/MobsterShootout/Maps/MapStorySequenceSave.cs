/*
 * Holds one sequence's name and play count, serialized under "seqname" and "timesplayed" with
 * fallbacks of empty and 0.
 */
namespace MobsterShootout.Maps
{
	public class MapStorySequenceSave : SerializableObject
	{
		public string SequenceName = string.Empty;
		public int TimesPlayed;

		public MapStorySequenceSave()
		{
		}

		protected override void OnSerialize()
		{
			Serialize( ref SequenceName, "seqname", string.Empty );
			Serialize( ref TimesPlayed, "timesplayed", 0 );
		}
	}
}
