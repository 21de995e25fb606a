using System;

namespace DeviceConnections
{
    /// <summary>
    /// This carries an error of a device connection: which device, where and when, and the text.
    /// </summary>
    public class DeviceConnErrorEventArgs : EventArgs
    {
        public string IdDevice { get; }
        public string Name { get; }
        public string Ip { get; }
        public DateTime Date { get; }
        public string Message { get; }

        public DeviceConnErrorEventArgs(string idDevice, string name, string ip, DateTime date, string message)
        {
            IdDevice = idDevice;
            Name = name;
            Ip = ip;
            Date = date;
            Message = message;
        }
    }
}
