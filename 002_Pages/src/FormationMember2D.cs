/*
 * Empty component that marks a child object as a member of a formation.
 */
using UnityEngine;

public class FormationMember2D : MonoBehaviour {
}
