/*
 * Gives derived schemas a string-keyed metadata dictionary that is created on first read, so
 * MetaData never returns null.
 */
using System.Collections.Generic;

public abstract class SchemaMetaDataBase {
	private Dictionary<string, object> metaData;
	public Dictionary<string, object> MetaData { get { return metaData ?? (metaData = new Dictionary<string, object>()); } }
}
