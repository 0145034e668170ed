/*
 * Turns a localisation id into text, formatted with arguments when any are set. The result is
 * cached until the id or an argument changes.
 */
using System;
using UnityEngine;

[Serializable]
public class LocString
{
	[SerializeField]
	private string m_id = null;

	[SerializeField]
	private int m_numArgs;

	private bool m_dirty = true;
	private string m_text;
	private object[] m_args = null;

	public string Text
	{
		get 
		{
			if (m_dirty)
			{
				BuildString();
			}
			return m_text;
		}
	}
	
	public string ID
	{
		get { return m_id; }
		set 
		{
			m_id = value;
			m_dirty = true;
		}
	}
	
	public object this[int index]
	{
		set 
		{
			if (m_args == null)
			{
				// The argument array is sized once from the serialized m_numArgs, so an index at
				// or past it throws.
				m_args = new object[m_numArgs];
			}
			m_args[index] = value;
			m_dirty = true;
		}
	}
	
	private void BuildString()
	{
		// Ids containing ID_Dbg_ skip lookup and show the rest of the id after a #.
		if (m_id.Contains("ID_Dbg_"))
		{
			m_text = "#" + m_id.Replace("ID_Dbg_", string.Empty);
		}
		else if (m_args != null && m_args.Length > 0)
		{
			m_text = string.Format(Language.Get(m_id), m_args);
		}
		else
		{
			m_text = Language.Get(m_id);
		}
		
		m_dirty = false;
	}

	public static bool s_displayIDs = false;
}
