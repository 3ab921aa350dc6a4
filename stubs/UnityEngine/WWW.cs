// Stand-in for the Unity engine's WWW (not the engine): reads a local file at once (file://path, a plain path, or jar:file://X!/Y = file Y under folder X).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		private const string kJarPrefix = "jar:file://";
		private const string kFilePrefix = "file://";
		private const string kJarSeparator = "!/";

		private byte[] m_bytes = new byte[0];
		private string m_error;

		/// <summary>Reads the file now, so the request is done when the constructor returns.</summary>
		public WWW(string url)
		{
			string path = LocalPath(url);
			if (path == null)
			{
				m_error = "Unsupported URL: " + url;
				return;
			}
			try
			{
				m_bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				if (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
					m_error = "Couldn't open file " + path + ": " + e.Message;
				else
					throw;
			}
		}

		/// <summary>The file's contents; empty if it could not be read.</summary>
		public byte[] bytes
		{
			get { return m_bytes; }
		}

		/// <summary>Null when the file was read, else why not.</summary>
		public string error
		{
			get { return m_error; }
		}

		public bool isDone
		{
			get { return true; }
		}

		/// <summary>The file path a URL names, or null for one that is not local.</summary>
		private static string LocalPath(string url)
		{
			if (url == null)
				return null;
			if (url.StartsWith(kJarPrefix, StringComparison.OrdinalIgnoreCase))
			{
				string rest = url.Substring(kJarPrefix.Length);
				int separator = rest.IndexOf(kJarSeparator, StringComparison.Ordinal);
				if (separator < 0)
					return null;
				string folder = FixDrive(rest.Substring(0, separator));
				return Path.Combine(folder, rest.Substring(separator + kJarSeparator.Length));
			}
			if (url.StartsWith(kFilePrefix, StringComparison.OrdinalIgnoreCase))
				return FixDrive(url.Substring(kFilePrefix.Length));
			if (url.Contains("://"))
				return null;
			return url;
		}

		/// <summary>"/C:/x" (from file:///C:/x) is "C:/x"; other paths are kept.</summary>
		private static string FixDrive(string path)
		{
			if (path.Length >= 3 && path[0] == '/' && path[2] == ':' && char.IsLetter(path[1]))
				return path.Substring(1);
			return path;
		}
	}
}
