// Stand-in for Expression Encoder's EncoderDeviceType: the kinds of capture device.
namespace Microsoft.Expression.Encoder.Devices
{
    public enum EncoderDeviceType
    {
        Video,
        Audio
    }
}
