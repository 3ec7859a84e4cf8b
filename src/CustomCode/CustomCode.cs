/*
 * Declares a parameterless, void-returning delegate type for events in this namespace.
 */
namespace CustomCode
{
	public delegate void EmptyEventHandler();
}
