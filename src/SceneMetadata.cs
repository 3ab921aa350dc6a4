/*
 * Stores a scene node's name, project path, exit list and map position, and derives where its
 * metadata asset lives.
 */
using UnityEngine;

public class SceneMetadata : ScriptableObject
{
	public string m_nodeName;
	public string m_projectRelativePath;
	public string[] m_exits;
	public Vector2 m_position;
	
	public string MetadataPath
	{
		get
		{
			// Maps the scene folder and extension to the metadata ones. For example,
			// "Assets/Scenes/Cave.unity" becomes "Assets/Scene Metadata/Cave.asset".
			return m_projectRelativePath.Replace("Assets/Scenes", "Assets/Scene Metadata").Replace(".unity",".asset");
		}
	}
	
	/// <summary>
	/// Only the path and node name are set here; the node name is the file name without its
	/// extension, such as "Cave".
	/// </summary>
	public void Init(string projectRelativePath)
    {
        m_projectRelativePath = projectRelativePath;
        m_nodeName = System.IO.Path.GetFileNameWithoutExtension(projectRelativePath);
    }
}
