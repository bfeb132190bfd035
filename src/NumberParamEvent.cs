/// <summary>
/// Signature for a callback that receives one float value.
/// </summary>
public delegate void NumberParamEvent(float number);
