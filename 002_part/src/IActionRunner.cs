/// <summary>
/// Declares one parameterless Run method with no return value for implementers.
/// </summary>
internal interface IActionRunner
{
	// Methods
	void Run();
}
