using System;
using System.IO;
using UIKit;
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

		/// <summary>
		/// Content comes with the program; documents and app data live in a folder of the user's.
		/// </summary>
		static FileSystem ()
		{
			string userRoot = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "InfiniteRunway");
			ContentRoot = Path.Combine (AppContext.BaseDirectory, "Content");
			DocumentsRoot = Path.Combine (userRoot, "Documents");
			AppDataRoot = Path.Combine (userRoot, "AppData");
			Directory.CreateDirectory (DocumentsRoot);
			Directory.CreateDirectory (AppDataRoot);
		}

		/// <summary>
		/// Copies a file that comes with the program into the documents, unless it is there already.
		/// </summary>
		public static void TransferFileFromStorage (string filename)
		{
			string target = Path.Combine (DocumentsRoot, filename);
			if (!File.Exists (target))
			{
				CreateDirectory (Path.GetDirectoryName (target));
				File.Copy (Path.Combine (ContentRoot, filename), target);
			}
		}

		public static void CreateDirectory (string directory)
		{
			Directory.CreateDirectory (directory);
		}

		public static void DeleteFile (string filename)
		{
			File.Delete (filename);
		}

		/// <summary>
		/// Takes a directory path, unlike DeleteFile, which takes a file name.
		/// </summary>
		public static void DeleteDirectory (string target_dir)
		{
			if (Directory.Exists (target_dir))
				Directory.Delete (target_dir, true);
		}

		internal static void MoveFile (string filename, string newFilename)
		{
			File.Move (filename, newFilename, true);
		}

	}
}
