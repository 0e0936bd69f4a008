/*
 * Reward message with no fields of its own. It serializes as empty except for unknown fields kept
 * in extensionObject.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"AchievementReward")]
    public class AchievementReward : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Empty enum: no named reward types exist.
        /// </summary>
        [ProtoContract(Name = @"eAchievementRewardType")]
        public enum eAchievementRewardType
        {
        }
    }
}
