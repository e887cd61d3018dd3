/// <summary>
/// Names the states a connection can be in, with values numbered implicitly from zero.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
