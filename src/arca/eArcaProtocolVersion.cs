/*
 * Protobuf enum contract that declares no values.
 */
using ProtoBuf;

namespace arca
{
    [ProtoContract(Name = @"eArcaProtocolVersion")]
    public enum eArcaProtocolVersion
    {
    }
}
