/*
 * Reply to a sale: a required eShopTradeResult in field 1 and an optional ulong crystals count in
 * field 2. Whether crystals is present is tracked separately from its value, through the nullable
 * backing field and the crystalsSpecified flag.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET")]
    public class ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET : IExtensible
    {
        private eShopTradeResult _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public eShopTradeResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Null means field 2 is absent. The public getter hides this by returning 0, so check
        /// crystalsSpecified to tell "absent" from "sent as 0".
        /// </summary>
        private ulong? _crystals;
        [ProtoMember(2, IsRequired = false, Name = @"crystals", DataFormat = DataFormat.TwosComplement)]
        public ulong crystals
        {
            get { return _crystals ?? default(ulong); }
            set { _crystals = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool crystalsSpecified
        {
            get { return _crystals != null; }
            set
            {
                // The setter acts only when the requested state differs from the current one.
                // Setting true on an absent field stores 0 and marks it present, and setting false
                // clears it; ShouldSerializecrystals then decides whether field 2 is written.
                if (value == (_crystals == null))
                    _crystals = value ? this.crystals : (ulong?)null;
            }
        }
        private bool ShouldSerializecrystals() { return crystalsSpecified; }
        private void Resetcrystals() { crystalsSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
