/*
 * Pairs a campaign environment name with a sceneName string.
 */
using UnityEngine;

[DataBundleClass(Category="Campaign")]
public class EnvironmentSchema {

	public EnvironmentSchema() { }
	
    [DataBundleKey] public string name;
    public string sceneName;
}
