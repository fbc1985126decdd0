/*
 * Field attribute, which may be repeated, that records a function name, a label and any arguments
 * for whatever reads it.
 */
using UnityEngine;



namespace Common
{
  [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
  public sealed class InspDbgBtnAttribute: PropertyAttribute
  {
    /// <summary>
    /// With params, passing no extra arguments gives an empty array rather than null.
    /// </summary>
    public InspDbgBtnAttribute( string function, string name, params object[] parameters )
    {
      Function = function;
      Name = name;
      Parameters = parameters;
    }

    public string   Function { get; private set; }
    public string         Name { get; private set; }
    public object[] Parameters { get; private set; }


  }  // class
}
