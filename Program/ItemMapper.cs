/// <summary>
/// Delegate type that maps one argument of type T1 to a TResult.
/// </summary>
internal delegate TResult ItemMapper<T1, TResult>(T1 p0);
