// Stand-in for the Unity engine's AndroidJavaObject (not the engine): the disposable base of AndroidJavaClass; there is no JVM here.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A reference to something on the Java side. Here only AndroidJavaClass exists; Dispose
	/// releases the reference, and a disposed reference refuses further calls.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		protected bool		m_disposed;

		public virtual void Dispose()
		{
			m_disposed = true;
		}
	}
}
