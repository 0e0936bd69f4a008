/*
 * Protobuf-net contract for a request naming a boss stage, an equipped weapon and three skill
 * slots, along with a transaction id. All six fields are required, so every one is written on send
 * even when it is zero. There are no optional members and no presence flags to manage.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET")]
    public class ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private uint _boss_stage_id;
        [ProtoMember(2, IsRequired = true, Name = @"boss_stage_id", DataFormat = DataFormat.TwosComplement)]
        public uint boss_stage_id
        {
            get { return _boss_stage_id; }
            set { _boss_stage_id = value; }
        }

        /// <summary>
        /// Held as ulong while the stage and skill ids are uint. TwosComplement writes it as an
        /// unsigned varint, so an id such as 2^40 takes six bytes and is not truncated.
        /// </summary>
        private ulong _equip_weapon;
        [ProtoMember(3, IsRequired = true, Name = @"equip_weapon", DataFormat = DataFormat.TwosComplement)]
        public ulong equip_weapon
        {
            get { return _equip_weapon; }
            set { _equip_weapon = value; }
        }

        /// <summary>
        /// Three separate fields, numbered 4 to 6, rather than a repeated list, so each slot is
        /// identified by its field number.
        /// </summary>
        private uint _skill_id_1;
        [ProtoMember(4, IsRequired = true, Name = @"skill_id_1", DataFormat = DataFormat.TwosComplement)]
        public uint skill_id_1
        {
            get { return _skill_id_1; }
            set { _skill_id_1 = value; }
        }

        private uint _skill_id_2;
        [ProtoMember(5, IsRequired = true, Name = @"skill_id_2", DataFormat = DataFormat.TwosComplement)]
        public uint skill_id_2
        {
            get { return _skill_id_2; }
            set { _skill_id_2 = value; }
        }

        private uint _skill_id_3;
        [ProtoMember(6, IsRequired = true, Name = @"skill_id_3", DataFormat = DataFormat.TwosComplement)]
        public uint skill_id_3
        {
            get { return _skill_id_3; }
            set { _skill_id_3 = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
