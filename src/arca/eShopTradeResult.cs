/*
 * Protobuf enum of shop trade results, codes 0 to 4, each with two names. Since the names are only
 * aliases, a received value cannot tell which name the sender meant.
 */
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Callers read some codes under two names; such names share one value.
    /// </summary>
    [ProtoContract(Name = @"eShopTradeResult")]
    public enum eShopTradeResult
    {
        /// <summary>
        /// Aliases compare equal, so TRADE_FAIL == TRADE_RESULT_FAIL is true. A switch cannot list
        /// both names of one value as separate cases, and ToString on such a value may give either
        /// name.
        /// </summary>
        [ProtoEnum(Name = @"SUCCESS", Value = 0)]
        SUCCESS = 0,
        [ProtoEnum(Name = @"TRADE_RESULT_SUCCESS", Value = 0)]
        TRADE_RESULT_SUCCESS = 0,
        [ProtoEnum(Name = @"TRADE_FAIL", Value = 1)]
        TRADE_FAIL = 1,
        [ProtoEnum(Name = @"TRADE_RESULT_FAIL", Value = 1)]
        TRADE_RESULT_FAIL = 1,
        [ProtoEnum(Name = @"INVALID_CHAR_ID", Value = 2)]
        INVALID_CHAR_ID = 2,
        [ProtoEnum(Name = @"TRADE_RESULT_INVALID_CHARACTER_ID", Value = 2)]
        TRADE_RESULT_INVALID_CHARACTER_ID = 2,
        [ProtoEnum(Name = @"NOT_ENOUGH_INVENTORY", Value = 3)]
        NOT_ENOUGH_INVENTORY = 3,
        [ProtoEnum(Name = @"TRADE_RESULT_FULL_INVENTORY", Value = 3)]
        TRADE_RESULT_FULL_INVENTORY = 3,
        /// <summary>
        /// NOT_ENOUGH_MONEY and TRADE_RESULT_NOT_ENOUGH_CRYSTAL are the same code, 4.
        /// </summary>
        [ProtoEnum(Name = @"NOT_ENOUGH_MONEY", Value = 4)]
        NOT_ENOUGH_MONEY = 4,
        [ProtoEnum(Name = @"TRADE_RESULT_NOT_ENOUGH_CRYSTAL", Value = 4)]
        TRADE_RESULT_NOT_ENOUGH_CRYSTAL = 4
    }
}
