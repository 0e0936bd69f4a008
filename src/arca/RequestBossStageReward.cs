/*
 * Carries the result of a boss stage. It holds four required unsigned amounts and a repeated list
 * of dropped item ids. The list is written only as far as it has entries and reads back empty,
 * never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"RequestBossStageReward")]
    public class RequestBossStageReward : IExtensible
    {
        private ulong _hunting_point;
        [ProtoMember(1, IsRequired = true, Name = @"hunting_point", DataFormat = DataFormat.TwosComplement)]
        public ulong hunting_point
        {
            get { return _hunting_point; }
            set { _hunting_point = value; }
        }

        private ulong _account_exp;
        [ProtoMember(2, IsRequired = true, Name = @"account_exp", DataFormat = DataFormat.TwosComplement)]
        public ulong account_exp
        {
            get { return _account_exp; }
            set { _account_exp = value; }
        }

        private ulong _crystal;
        [ProtoMember(3, IsRequired = true, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }

        private ulong _bonus_crystal;
        /// <summary>
        /// bonus_crystal is a separate field from crystal; this class does not add them.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"bonus_crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong bonus_crystal
        {
            get { return _bonus_crystal; }
            set { _bonus_crystal = value; }
        }

        /// <summary>
        /// The list is created with the object and has no setter, so entries are added to it in
        /// place. Deserializing into an existing instance appends to whatever it already holds.
        /// </summary>
        private readonly List<ItemID> _drop_item_list = new List<ItemID>();
        [ProtoMember(5, Name = @"drop_item_list", DataFormat = DataFormat.Default)]
        public List<ItemID> drop_item_list
        {
            get { return _drop_item_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
