/// <summary>
/// Only the type and name matter for marking callbacks; the constructor argument is accepted but
/// not stored.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	/// <summary>
	/// Use this to annotate any static function that will be called from native code
	/// through a function pointer (typically passed as a callback to some native method).
	/// </summary>
	/// <param name="type">The type containing the static function to be called back.</param>
	public MonoPInvokeCallbackAttribute( System.Type type ) {}
}
