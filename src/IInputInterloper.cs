/*
 * Receives pointer up, down and drag with position and hit object, each returning a bool.
 */
using UnityEngine;

public interface IInputInterloper
{
	bool InputUp( Vector2 inputPosition,GameObject hitObject );
	bool InputDown( Vector2 inputPosition,GameObject hitObject );
	bool InputDrag( Vector2 inputPosition,GameObject hitObject );
}
