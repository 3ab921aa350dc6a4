// Stand-in for the Unity engine's TextAsset (not the engine): a text the host hands over.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		protected string m_text;

		/// <summary>Host: an asset holding text.</summary>
		public TextAsset(string text)
		{
			m_text = text;
		}

		public string text
		{
			get { return m_text; }
		}
	}
}
