

/*
 * Declares an assembly-internal delegate type that takes no arguments and returns a string.
 */
namespace ObveZa.MonoBehaviour.Profiler
{
	internal delegate string DrawScreen();
}
