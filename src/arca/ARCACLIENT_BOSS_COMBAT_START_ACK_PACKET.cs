using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body with no declared fields. Anything extra read from the wire is held in the
    /// extension object.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_BOSS_COMBAT_START_ACK_PACKET")]
    public class ARCACLIENT_BOSS_COMBAT_START_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eCombatStartResult")]
        public enum eCombatStartResult
        {
        }
    }
}
