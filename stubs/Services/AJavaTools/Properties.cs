// Stand-in for the AJavaTools Android plug-in's build properties: read from environment variables of the same names;
// BUILD_STORE ("google" or "amazon") names the store build.
using System;

namespace AJavaTools
{
	public static class Properties
	{
		public static string GetProperty(string name)
		{
			return Environment.GetEnvironmentVariable(name) ?? string.Empty;
		}

		public static bool IsBuildGoogle()
		{
			return GetProperty("BUILD_STORE") == "google";
		}

		public static bool IsBuildAmazon()
		{
			return GetProperty("BUILD_STORE") == "amazon";
		}
	}
}
