/*
 * Provides the frame for GUILayout windows: onGUI draws an empty box at size_, opens a layout area
 * over that rect, labels it with the title when one is set, and has the subclass draw inside
 * before the area closes. CustomElem and NormalElem are list elements, the first showing a name
 * while outputting any data, the second using one string for both.
 */
using UnityEngine;
using UniRx;

public abstract class GUIWindowBase
{
	protected Rect size_				= new Rect();		//!< サイズ.
	protected string title_				= string.Empty;

	protected const float DEFAULT_ITEM_HEIGHT			= 20.0f;
	protected const float DEFAULT_TEXT_HEIGHT			= 15.0f;
	protected const float BOX_MARGIN					= 10.0f;
	protected const float DEFAULT_BAR_HEIGHT			= 12.0f;

	public GUIWindowBase(Rect size, string title = "")
	{
		size_ = size;
		title_ = title;
	}

	public void onGUI()
	{
		GUI.Box(size_, string.Empty);
		GUILayout.BeginArea(size_);
		if (!string.IsNullOrEmpty(title_))
		{
			GUILayout.Label(title_);
		}

		onGUICore();

		GUILayout.EndArea();
	}

	protected abstract void onGUICore();
}


public class CustomElem<OutType> : SelectElement<CustomElem<OutType>, OutType>
{
	private string name_;
	private OutType data_;

	public CustomElem(string name, OutType data)
	{
		data_		= data;
		name_		= name;
	}

	public OutType output()
	{
		return data_;
	}

	public string view()
	{
		return name_;
	}

	public virtual bool equals(CustomElem<OutType> other)
	{
		// Compares the data, not the names.
		return data_.Equals(other.data_);
	}
}


public class NormalElem : SelectElement<NormalElem, string>
{
	private string id_;

	public NormalElem(string id)
	{
		id_ = id;
	}

	public string output()
	{
		return id_;
	}

	public string view()
	{
		return id_;
	}

	public bool equals(NormalElem other)
	{
		return id_ == other.id_;
	}
}
