using ObjCRuntime;
using UIKit;
using CoreGraphics;
using Foundation;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Root paths are static fields set once by the static constructor before any member is used.
	/// </summary>
	public static class FileSystem
	{
		public static string ContentRoot;
		public static string DocumentsRoot;
		public static string AppDataRoot;

		static FileSystem ()
		{
		}

		public static void TransferFileFromStorage (string filename)
		{
		}

		public static void CreateDirectory (string directory)
		{
		}

		public static void DeleteFile (string filename)
		{
		}

		/// <summary>
		/// Takes a directory path, unlike DeleteFile, which takes a file name.
		/// </summary>
		public static void DeleteDirectory (string target_dir)
		{
		}

		internal static void MoveFile (string filename, string newFilename)
		{
		}

	}
}
