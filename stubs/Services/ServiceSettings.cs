// Stand-in for the services' server addresses: each is a folder of this machine that an environment variable names.
using System;
using System.IO;

public static class ServiceSettings
{
	/// <summary>The folder that the variable names, else the one of that name beside the program.</summary>
	public static string Folder(string variable, string defaultName)
	{
		string folder = Environment.GetEnvironmentVariable(variable);
		return string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, defaultName) : folder;
	}
}
