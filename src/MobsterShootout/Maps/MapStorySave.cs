/*
 * Keeps a play count per story sequence name in a list that is serialized under "sequences".
 * Lookups scan the list and return the first entry whose name matches exactly, and setting a count
 * for an unknown name appends a new entry.
 */
namespace MobsterShootout.Maps
{
	public class MapStorySave : SerializableObject
	{
		public SerList<MapStorySequenceSave> sequences = new SerList<MapStorySequenceSave>();

		public MapStorySave()
		{
		}

		protected override void OnSerialize()
		{
			Serialize( sequences, "sequences" );
		}

		public MapStorySequenceSave GetSequenceSaveByName( string strName )
		{
			foreach ( MapStorySequenceSave seqSave in sequences.list ) {
				if ( seqSave.SequenceName == strName ) {
					return seqSave;
				}
			}

			return null;
		}

		public int GetSequencePlayCount( string strName )
		{
			MapStorySequenceSave storySeq = GetSequenceSaveByName( strName );
			if ( storySeq == null ) {
				return 0;
			} else {
				return storySeq.TimesPlayed;
			}
		}

		public void SetSequencePlayCount( string strName, int iCount )
		{
			MapStorySequenceSave storySeq = GetSequenceSaveByName( strName );
            
			if ( storySeq == null ) {
				storySeq = new MapStorySequenceSave();
				storySeq.SequenceName = strName;
				sequences.list.Add( storySeq );
			}

			storySeq.TimesPlayed = iCount;
		}

		/// <summary>
		/// An unknown name counts as 0, so a delta of 1 on a new name stores 1.
		/// </summary>
		public void ModifySequencePlayCount( string strName, int iDeltaCount )
		{
			int iCount = GetSequencePlayCount( strName );
			iCount += iDeltaCount;
			SetSequencePlayCount( strName, iCount );
		}
	}    
}
