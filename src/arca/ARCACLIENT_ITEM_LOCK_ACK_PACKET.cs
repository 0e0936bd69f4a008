/*
 * Protobuf-net contract for a reply carrying a required lock result and an optional ItemInfo
 * describing the target item. The item is null when field 2 was not sent.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ITEM_LOCK_ACK_PACKET")]
    public class ARCACLIENT_ITEM_LOCK_ACK_PACKET : IExtensible
    {
        private ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        private ItemInfo _target_item_info;
        /// <summary>
        /// With DefaultValue(null), a null item is left out on write rather than sent as an empty
        /// message.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"target_item_info", DataFormat = DataFormat.Default)]
        public ItemInfo target_item_info
        {
            get { return _target_item_info; }
            set { _target_item_info = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Three codes: 0 for success, 1 for general failure and 2 for item not found. Both nonzero
        /// values are failures, so a caller can test against RESULT_OK alone.
        /// </summary>
        [ProtoContract(Name = @"eLockResult")]
        public enum eLockResult
        {
            [ProtoEnum(Name = @"RESULT_OK", Value = 0)]
            RESULT_OK = 0,
            [ProtoEnum(Name = @"RESULT_FAIL", Value = 1)]
            RESULT_FAIL = 1,
            [ProtoEnum(Name = @"RESULT_FAIL_ITEM_NOT_FOUND", Value = 2)]
            RESULT_FAIL_ITEM_NOT_FOUND = 2
        }
    }
}
