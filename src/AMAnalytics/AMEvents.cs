/*
 * Declares a parameterless, void-returning delegate type for events in this namespace.
 */
using UnityEngine;
namespace AMAnalytics
{
	public delegate void EmptyEventHandler();
}
