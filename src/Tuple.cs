/// <summary>
/// A mutable pair with public fields; the static Tuple.New builds one and infers both type
/// arguments.
/// </summary>
public class Tuple<T1, T2> {
	public T1 First;
	public T2 Second;

	public Tuple() { }

	public Tuple(T1 first, T2 second) {
		First = first;
		Second = second;
	}
}

public static class Tuple {
	public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second) {
		return new Tuple<T1, T2>(first, second);
	}
}
