// Stand-in for Expression Encoder's EncoderDevice: one capture device, shown by its name.
// Only EncoderDevices hands devices out, and it finds none.
namespace Microsoft.Expression.Encoder.Devices
{
    public class EncoderDevice
    {
        internal EncoderDevice(string strName)
        {
            Name = strName;
        }

        public string Name { get; private set; }
    }
}
