// Stand-in for Expression Encoder's EncoderDevices: lists the machine's capture devices of a kind.
// No capture device is reachable from this stand-in, so every list is empty.
using System.Collections.ObjectModel;

namespace Microsoft.Expression.Encoder.Devices
{
    public static class EncoderDevices
    {
        public static Collection<EncoderDevice> FindDevices(EncoderDeviceType type)
        {
            return new Collection<EncoderDevice>();
        }
    }
}
