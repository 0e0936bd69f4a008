/*
 * An event effect as a protobuf-net message: a required type and an optional opaque byte payload.
 * This class does not interpret the payload. The payload is written only when it is non-null, as
 * msg_raw_dataSpecified reports.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"EventEffect")]
    public class EventEffect : IExtensible
    {
        private EventEffect.eEventEffectType _type;
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public EventEffect.eEventEffectType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The setter stores the caller's array reference, so later changes the caller makes to
        /// that array show up here.
        /// </summary>
        private byte[] _msg_raw_data;
        [ProtoMember(2, IsRequired = false, Name = @"msg_raw_data", DataFormat = DataFormat.Default)]
        public byte[] msg_raw_data
        {
            get { return _msg_raw_data; }
            set { _msg_raw_data = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool msg_raw_dataSpecified
        {
            get { return _msg_raw_data != null; }
            set
            {
                // Setting true when unset stores an empty array, so an empty bytes field is
                // written. Setting false drops it to null, and it is left out.
                if (value == (_msg_raw_data == null))
                    _msg_raw_data = value ? new byte[0] : (byte[])null;
            }
        }
        private bool ShouldSerializemsg_raw_data() { return msg_raw_dataSpecified; }
        private void Resetmsg_raw_data() { msg_raw_dataSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Only NONE, RAFFLE_TICKET and BOSS_STAGE are declared, as wire values 0 to 2.
        /// </summary>
        [ProtoContract(Name = @"eEventEffectType")]
        public enum eEventEffectType
        {
            [ProtoEnum(Name = @"NONE", Value = 0)]
            NONE = 0,
            [ProtoEnum(Name = @"RAFFLE_TICKET", Value = 1)]
            RAFFLE_TICKET = 1,
            [ProtoEnum(Name = @"BOSS_STAGE", Value = 2)]
            BOSS_STAGE = 2
        }
    }
}
