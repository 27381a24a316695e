/// <summary>
/// Pair.Of builds a two-value holder, inferring both type arguments. The values are read-only
/// afterwards, and ToString shows "(First, Second)".
/// </summary>
public static class Pair
{
	public static Pair<T0, T1> Of<T0, T1>(T0 first, T1 second) {
		return new Pair<T0, T1>(first, second);
	}
}

public class Pair<T0, T1>
{
	public Pair(T0 first, T1 second) {
		First = first;
		Second = second;
	}

	public T0 First { get; private set; }
	public T1 Second { get; private set; }

	public override string ToString() {
		return "(" + First + ", " + Second + ")";
	}
}
