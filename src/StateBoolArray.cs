/*
 * Stores a bool array as a state variable, notifying StateManager subscribers on every assignment,
 * and round-trips the array through space-separated text.
 */
using UnityEngine;
using System.Text;

public class StateBoolArray : StateVariable 
{
	protected bool [] m_value = new bool[0];
	
	public bool[] Value {
		get { return m_value; }
		set 
		{
			m_value = value;
			StateManager.NotifySubscribers(this);
		}
	}

	/// <summary>
	/// For example, {true, false} gives "True False", and an empty array gives an empty string.
	/// </summary>
	public override string Serialize()
	{
		StringBuilder sb = new StringBuilder();
		
		for (int i = 0; i < m_value.Length - 1; ++i)
		{
			sb.Append(m_value[i]);
			sb.Append(' ');
		}
		
		if (m_value.Length > 0)
			sb.Append(m_value[m_value.Length - 1]);
		
		return sb.ToString();
	}

	public override void Deserialize(string s)
	{
		if (s == string.Empty)
		{
			Value = new bool[0];
		}
		else
		{
			string[] substrings = s.Split(' ');
			
			bool [] newVal = new bool[substrings.Length];
			for (int i = 0; i < substrings.Length; ++i)
			{
				// bool.Parse ignores letter case but throws FormatException on any token other
				// than true or false.
				newVal[i] = bool.Parse(substrings[i]);
			}
			Value = newVal;
		}
	}
	
	public override void Reset()
	{
		Value = new bool[0];
	}
}
