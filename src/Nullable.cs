/// <summary>
/// Lets instances be used directly as conditions: non-null converts to true.
/// </summary>
public class Nullable
{
	public static implicit operator bool(Nullable o) {
	    return o != null;
	}
}
