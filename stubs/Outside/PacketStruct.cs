// Stand-in for the outside interface ISPCore.Packet.PacketStruct that FWPacket implements:
// only the members FWPacket provides.
namespace ISPCore.Packet
{
    public interface PacketStruct
    {
        byte[] ToBytes();

        void ToStruct(byte[] commandbyte);
    }
}
