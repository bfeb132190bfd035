/// <summary>
/// Signature for a callback with no arguments and no result.
/// </summary>
public delegate void SimpleEvent();
