/*
 * Reports one change as a required type code naming what changed and a required unsigned amount,
 * both always written. The amount is a uint and cannot carry a sign, so this message does not
 * encode the direction of the change.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ItemUpdateInfo")]
    public class ItemUpdateInfo : IExtensible
    {
        /// <summary>
        /// The default is 0, so a new instance reports ACCOUNT_EXP until type is assigned.
        /// </summary>
        private ItemUpdateInfo.eItemInfoType _type;
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public ItemUpdateInfo.eItemInfoType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The amount is 32-bit, unlike the 64-bit amounts in the other item messages.
        /// </summary>
        private uint _change_amount;
        [ProtoMember(2, IsRequired = true, Name = @"change_amount", DataFormat = DataFormat.TwosComplement)]
        public uint change_amount
        {
            get { return _change_amount; }
            set { _change_amount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eItemInfoType")]
        public enum eItemInfoType
        {
            /// <summary>
            /// The aliases share numbers, so INFO_ACCOUNT_EXP equals ACCOUNT_EXP (0) and INFO_SKILL
            /// equals SKILL_CODE (3), both in code and on the wire.
            /// </summary>
            [ProtoEnum(Name = @"ACCOUNT_EXP", Value = 0)]
            ACCOUNT_EXP = 0,
            [ProtoEnum(Name = @"INFO_ACCOUNT_EXP", Value = 0)]
            INFO_ACCOUNT_EXP = 0,
            [ProtoEnum(Name = @"ITEM_DURABILITY", Value = 1)]
            ITEM_DURABILITY = 1,
            [ProtoEnum(Name = @"ENCHANT_PROB", Value = 2)]
            ENCHANT_PROB = 2,
            [ProtoEnum(Name = @"SKILL_CODE", Value = 3)]
            SKILL_CODE = 3,
            [ProtoEnum(Name = @"INFO_SKILL", Value = 3)]
            INFO_SKILL = 3,
            [ProtoEnum(Name = @"INFO_GOLD", Value = 4)]
            INFO_GOLD = 4,
            [ProtoEnum(Name = @"INFO_ACHIEVEMENT_INFO", Value = 5)]
            INFO_ACHIEVEMENT_INFO = 5
        }
    }
}
