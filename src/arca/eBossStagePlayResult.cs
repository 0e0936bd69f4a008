/*
 * Protobuf enum for a boss stage result, where WIN is 0 and LOSE is 1.
 */
using ProtoBuf;

namespace arca
{
    [ProtoContract(Name = @"eBossStagePlayResult")]
    public enum eBossStagePlayResult
    {
        [ProtoEnum(Name = @"WIN", Value = 0)]
        WIN = 0,
        [ProtoEnum(Name = @"LOSE", Value = 1)]
        LOSE = 1
    }
}
