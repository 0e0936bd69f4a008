/*
 * Saves user settings: a required transaction number under tag 1 and an optional UserSetting
 * message under tag 2.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET")]
    public class ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Optional although it is the payload: when null, tag 2 is left out and the receiver reads
        /// null, so a request can go out with no settings at all.
        /// </summary>
        private UserSetting _user_setting;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"user_setting", DataFormat = DataFormat.Default)]
        public UserSetting user_setting
        {
            get { return _user_setting; }
            set { _user_setting = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
