/*
 * Declares a parameterless event delegate and one that passes a Vector2.
 */
using UnityEngine;

public delegate void TyEvent();
public delegate void TyVector2Event(Vector2 Value);
