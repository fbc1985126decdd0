using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 入力欄.
/// </summary>
public class InputBox : MonoBehaviourEx
{
	[SerializeField]
	InputField input_ = null;

	/// <summary>
	/// 文字が変わった.
	/// </summary>
	public Action<string> onChanged;

	public string Text
	{
		get { return input_.text; }
	}

	public void setText(string text)
	{
		input_.text = text;
		if (onChanged != null)
		{
			onChanged(text);
		}
	}

	void Awake()
	{
		// What the user typed reaches onChanged when the edit ends.
		input_.onEndEdit.AddListener(t => { if (onChanged != null) onChanged(t); });
	}

	public void setkeyboardType(TouchScreenKeyboardType type)
	{
		input_.keyboardType = type;
	}
}
