/*
 * Lists what a quest grants. Three required unsigned amounts are always written, even when 0. The
 * item and raffle ticket are optional nested messages that may be missing altogether.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"QuestReward")]
    public class QuestReward : IExtensible
    {
        private ulong _tam_point;
        [ProtoMember(1, IsRequired = true, Name = @"tam_point", DataFormat = DataFormat.TwosComplement)]
        public ulong tam_point
        {
            get { return _tam_point; }
            set { _tam_point = value; }
        }

        private ItemInfo _item;
        /// <summary>
        /// DefaultValue(null) with IsRequired false means a null item is not written and reads back
        /// as null, so callers must null-check item and raffle_ticket before use.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"item", DataFormat = DataFormat.Default)]
        public ItemInfo item
        {
            get { return _item; }
            set { _item = value; }
        }

        private ulong _crystal;
        /// <summary>
        /// A crystal or account_exp amount of 0 is still sent, because required fields are always
        /// written.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }

        private ulong _account_exp;
        [ProtoMember(4, IsRequired = true, Name = @"account_exp", DataFormat = DataFormat.TwosComplement)]
        public ulong account_exp
        {
            get { return _account_exp; }
            set { _account_exp = value; }
        }

        private RaffleTicket _raffle_ticket;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(5, IsRequired = false, Name = @"raffle_ticket", DataFormat = DataFormat.Default)]
        public RaffleTicket raffle_ticket
        {
            get { return _raffle_ticket; }
            set { _raffle_ticket = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
