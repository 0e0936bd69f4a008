/*
 * Carries one notice as four required fields: a numeric id, text, a url string and an end time.
 * The end time is held as an unsigned 64-bit number.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"Notice")]
    public class Notice : IExtensible
    {
        private uint _notice_id;
        [ProtoMember(1, IsRequired = true, Name = @"notice_id", DataFormat = DataFormat.TwosComplement)]
        public uint notice_id
        {
            get { return _notice_id; }
            set { _notice_id = value; }
        }

        private string _text;
        /// <summary>
        /// Strings use DataFormat.Default, which writes them as length-prefixed UTF-8.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"text", DataFormat = DataFormat.Default)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        private string _url;
        [ProtoMember(3, IsRequired = true, Name = @"url", DataFormat = DataFormat.Default)]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        private ulong _notice_end_time;
        /// <summary>
        /// This class only carries notice_end_time as a varint; it does not compare it with any
        /// clock or interpret its unit.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"notice_end_time", DataFormat = DataFormat.TwosComplement)]
        public ulong notice_end_time
        {
            get { return _notice_end_time; }
            set { _notice_end_time = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
