/// <summary>
/// Provides values one at a time.
/// </summary>
internal interface IProvider
{
	/// <summary>
	/// Advances to the next value.
	/// </summary>
	/// <returns>
	/// True if a value is available; otherwise false.
	/// </returns>
	bool MoveNext();

	/// <summary>
	/// Gets the current value.
	/// </summary>
	/// <returns>
	/// The current value.
	/// </returns>
	object GetValue();

	/// <summary>
	/// Resets the provider to its initial position.
	/// </summary>
	void Reset();
}
