/*
 * The result a behavior node gives: Success, Failure or Running.
 */
namespace Calretro.Game.Behavior
{
	public enum ReturnCode
	{
		Success,
		Failure,
		Running
	}
}
