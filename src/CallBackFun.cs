/// <summary>
/// Parameterless void callback type that can be stored and invoked later.
/// </summary>
public delegate void CallBackFun();
