/// <summary>
/// Parameterless delegate that returns a new IJsonWrapper, used as a factory.
/// </summary>
public delegate IJsonWrapper WrapperFactory ();
