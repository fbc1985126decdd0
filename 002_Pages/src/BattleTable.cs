/*
 * Two holder classes each pair a GameObject with a finished flag, starting as null and false.
 */
using System.Xml.Serialization;
using UnityEngine;


public sealed class SplineData
{
	public bool isFinished;
	public GameObject go;

	public SplineData()
	{
		isFinished = false;
		go = null;
	}
}

public sealed class FormationData
{
	public bool isFinished;
	public GameObject go;

	public FormationData()
	{
		isFinished = false;
		go = null;
	}
}
