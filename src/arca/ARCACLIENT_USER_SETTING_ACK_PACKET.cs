/*
 * Returns the user's settings as one optional nested UserSetting message in field 1. When the
 * reference is null nothing is written, and after reading a message without field 1 the property
 * stays null.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_USER_SETTING_ACK_PACKET")]
    public class ARCACLIENT_USER_SETTING_ACK_PACKET : IExtensible
    {
        private UserSetting _user_setting;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(1, IsRequired = false, Name = @"user_setting", DataFormat = DataFormat.Default)]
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
