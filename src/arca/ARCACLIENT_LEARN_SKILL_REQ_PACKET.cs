/*
 * Protobuf-net contract for a request that names a skill by uint id and sets a currency type,
 * along with a transaction id. All three fields are required and always written.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LEARN_SKILL_REQ_PACKET")]
    public class ARCACLIENT_LEARN_SKILL_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private uint _skill_id;
        [ProtoMember(2, IsRequired = true, Name = @"skill_id", DataFormat = DataFormat.TwosComplement)]
        public uint skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }

        private ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType _currency_type;
        /// <summary>
        /// Required, so CRYSTAL (0) is still written explicitly. A default-constructed request
        /// selects CRYSTAL.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"currency_type", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType currency_type
        {
            get { return _currency_type; }
            set { _currency_type = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eCurrencyType")]
        public enum eCurrencyType
        {
            /// <summary>
            /// Only two numbers are used: 0 under two names and 1 under three. TRAINING_BOOK, BOOK
            /// and ARCA_CURRENCY_TYPE_TRAINING compare equal and send the same varint 1.
            /// </summary>
            [ProtoEnum(Name = @"CRYSTAL", Value = 0)]
            CRYSTAL = 0,
            [ProtoEnum(Name = @"ARCA_CURRENCY_TYPE_CRYSTAL", Value = 0)]
            ARCA_CURRENCY_TYPE_CRYSTAL = 0,
            /// <summary>
            /// Equality tests work with any alias, but a switch may name only one of the three as a
            /// case label.
            /// </summary>
            [ProtoEnum(Name = @"TRAINING_BOOK", Value = 1)]
            TRAINING_BOOK = 1,
            [ProtoEnum(Name = @"BOOK", Value = 1)]
            BOOK = 1,
            [ProtoEnum(Name = @"ARCA_CURRENCY_TYPE_TRAINING", Value = 1)]
            ARCA_CURRENCY_TYPE_TRAINING = 1
        }
    }
}
