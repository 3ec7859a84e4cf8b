/*
 * Declares a parameterless, void-returning delegate type for events in this namespace.
 */
using UnityEngine;

namespace FennoLia
{
	public delegate void EmptyEventHandler();
}
