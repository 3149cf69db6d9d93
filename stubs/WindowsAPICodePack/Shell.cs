// Stand-in for Microsoft.WindowsAPICodePack.Shell (stubs/, not the real library).
// Only the members that Passer calls: ShellObject.ParsingName, ShellObject.Thumbnail.SmallBitmapSource
// and ShellLibrary.Load. A library is the user's folder of the same name; its items are the
// entries of that folder. Thumbnails need WPF, which Mono lacks, so they are not made here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Shell
{
	public class ShellObject
	{
		public string ParsingName { get; protected set; }

		public ShellThumbnail Thumbnail
		{
			get { return new ShellThumbnail(); }
		}

		internal ShellObject(string parsingName)
		{
			ParsingName = parsingName;
		}
	}

	public class ShellThumbnail
	{
		public BitmapSource SmallBitmapSource
		{
			get { throw new NotSupportedException("Thumbnails need WPF, which this platform lacks."); }
		}
	}

	public class ShellLibrary : ShellObject, IEnumerable<ShellObject>
	{
		private ShellLibrary(string path) : base(path)
		{
		}

		public static ShellLibrary Load(string libraryName, bool isReadOnly)
		{
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), libraryName);
			if (!Directory.Exists(path))
			{
				throw new DirectoryNotFoundException(libraryName);
			}
			return new ShellLibrary(path);
		}

		public IEnumerator<ShellObject> GetEnumerator()
		{
			foreach (string entry in Directory.GetFileSystemEntries(ParsingName))
			{
				yield return new ShellObject(entry);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
