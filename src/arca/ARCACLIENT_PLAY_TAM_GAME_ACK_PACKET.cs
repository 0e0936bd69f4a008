/*
 * Answers a TAM game play with a result code, two repeated lists and two optional numbers. Each
 * optional number keeps a nullable field so that "not sent" and "sent as zero" stay apart. The
 * plain property hides the difference by reading 0, while the Specified flag and the
 * ShouldSerialize method expose it. protobuf-net consults that method before it writes the field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET")]
    public class ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// OK (0) is the only named value; because the field is required, it is written even at 0.
        /// </summary>
        private ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        private readonly List<HuntingPoint> _hunting_point = new List<HuntingPoint>();
        [ProtoMember(2, Name = @"hunting_point", DataFormat = DataFormat.Default)]
        public List<HuntingPoint> hunting_point
        {
            get { return _hunting_point; }
        }

        private readonly List<HuntingInfo> _hunting_info_list = new List<HuntingInfo>();
        [ProtoMember(3, Name = @"hunting_info_list", DataFormat = DataFormat.Default)]
        public List<HuntingInfo> hunting_info_list
        {
            get { return _hunting_info_list; }
        }

        /// <summary>
        /// Negative values travel as ten-byte varints, since TwosComplement applies no zigzag step.
        /// </summary>
        private long? _server_time;
        [ProtoMember(4, IsRequired = false, Name = @"server_time", DataFormat = DataFormat.TwosComplement)]
        public long server_time
        {
            get { return _server_time ?? default(long); }
            set { _server_time = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool server_timeSpecified
        {
            get { return _server_time != null; }
            // Setting true while the field is absent stores the getter's value, 0, so the field
            // becomes present as zero. Setting false while it is present clears it to null. A
            // value matching the current state changes nothing. Example: server_time = 42 and then
            // server_timeSpecified = false leaves server_time reading 0, and tag 4 is not written.
            set
            {
                if (value == (_server_time == null))
                    _server_time = value ? this.server_time : (long?)null;
            }
        }
        private bool ShouldSerializeserver_time() { return server_timeSpecified; }
        private void Resetserver_time() { server_timeSpecified = false; }

        /// <summary>
        /// Same pattern as server_time. Assigning tam, even 0, marks it present and sent; a fresh
        /// instance reads 0 yet writes nothing under tag 5.
        /// </summary>
        private ulong? _tam;
        [ProtoMember(5, IsRequired = false, Name = @"tam", DataFormat = DataFormat.TwosComplement)]
        public ulong tam
        {
            get { return _tam ?? default(ulong); }
            set { _tam = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool tamSpecified
        {
            get { return _tam != null; }
            set
            {
                if (value == (_tam == null))
                    _tam = value ? this.tam : (ulong?)null;
            }
        }
        private bool ShouldSerializetam() { return tamSpecified; }
        private void Resettam() { tamSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
            [ProtoEnum(Name = @"OK", Value = 0)]
            OK = 0
        }
    }
}
