// Stand-in for the GameSpy cloud storage's file: uploads and downloads bytes by file id to the folder that the
// GAME_CLOUD_DIR setting names (default: Cloud beside the program), polled through RequestState: the first poll sends
// the request, the next finds it complete.
using System;
using System.IO;
using Gamespy.Common;

namespace Gamespy.CloudStorage
{
	public class CloudFile
	{
		private readonly string mFileId;
		private bool mSent;

		/// <summary>For an upload of the given bytes. Throws when no account is signed in.</summary>
		public CloudFile(SecurityToken token, byte[] data, string fileId) : this(token, fileId)
		{
			Data = data;
		}

		/// <summary>For a download. Throws when no account is signed in.</summary>
		public CloudFile(SecurityToken token, string fileId)
		{
			if (token == null)
			{
				throw new InvalidOperationException("CloudFile needs a signed-in account");
			}
			mFileId = fileId;
		}

		public static string Folder
		{
			get { return ServiceSettings.Folder("GAME_CLOUD_DIR", "Cloud"); }
		}

		public byte[] Data { get; private set; }

		public Gamespy.Common.Result Result { get; private set; }

		private string FilePath
		{
			get { return Path.Combine(Folder, "files", mFileId); }
		}

		public RequestState Upload()
		{
			return Poll(() =>
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllBytes(FilePath, Data);
				Result = Gamespy.Common.Result.CloudSpecificSuccess;
			});
		}

		public RequestState Download()
		{
			return Poll(() =>
			{
				if (File.Exists(FilePath))
				{
					Data = File.ReadAllBytes(FilePath);
					Result = Gamespy.Common.Result.CloudSpecificSuccess;
				}
				else
				{
					Result = Gamespy.Common.Result.CloudSpecificNotFound;
				}
			});
		}

		private RequestState Poll(Action request)
		{
			if (mSent)
			{
				return RequestState.Complete;
			}
			mSent = true;
			ServiceReport.Report("CloudFile." + (Data == null ? "Download" : "Upload"), mFileId);
			try
			{
				request();
			}
			catch (IOException)
			{
				Result = Gamespy.Common.Result.CloudSpecificError;
			}
			return RequestState.Pending;
		}
	}
}
