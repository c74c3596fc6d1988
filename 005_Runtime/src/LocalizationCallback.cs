namespace Localization
{
	/// <summary>
	/// Localization callback delegate.
	/// </summary>
	public delegate void LocalizationCallback();
}
