namespace DeviceConnections
{
    /// <summary>
    /// This is the error a device operation last recorded in DeviceConnection._lastError.
    /// </summary>
    public enum LastError
    {
        NO_ERROR = 0,
        ERROR_NOT_LICENSED,
        ERROR_SDK,
        E_NOT_SUPPORTED
    }
}
