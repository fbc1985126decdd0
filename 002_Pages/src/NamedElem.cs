/*
 * Selection element that always outputs its id and compares by id, while view shows the name when
 * IsViewName is set and the id otherwise, starting with the id.
 */
using UnityEngine;
using UniRx;

public class NamedElem : SelectElement<NamedElem, string>
{
	private string id_;
	private string name_;
	private bool isViewName_;

	public NamedElem(string id, string name)
	{
		id_		= id;
		name_	= name;
		isViewName_	= false;
	}

	public bool IsViewName
	{
		get { return isViewName_; }
		set { isViewName_ = value; }
	}

	public string output()
	{
		return id_;
	}

	public string view()
	{
		return isViewName_ ? name_ : id_;
	}

	public bool equals(NamedElem other)
	{
		return id_ == other.id_;
	}
}
