/*
 * Describes one skill as a protobuf message with seven required fields. It holds its id, whether
 * it is learned, the ids before and after it, and the account grade, crystal and training_book
 * values. Every field is always written, so readers never see a missing value, only defaults.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"SkillInfo")]
    public class SkillInfo : IExtensible
    {
        private uint _skill_id;
        [ProtoMember(1, IsRequired = true, Name = @"skill_id", DataFormat = DataFormat.TwosComplement)]
        public uint skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }

        private bool _is_learned;
        /// <summary>
        /// A required bool is always written, so false is sent explicitly as 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"is_learned", DataFormat = DataFormat.Default)]
        public bool is_learned
        {
            get { return _is_learned; }
            set { _is_learned = value; }
        }

        private uint _prev_skill_id;
        /// <summary>
        /// prev_skill_id and next_skill_id are plain numbers; this class does not check that they
        /// name existing skills or that the links agree with each other.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"prev_skill_id", DataFormat = DataFormat.TwosComplement)]
        public uint prev_skill_id
        {
            get { return _prev_skill_id; }
            set { _prev_skill_id = value; }
        }

        private uint _next_skill_id;
        [ProtoMember(4, IsRequired = true, Name = @"next_skill_id", DataFormat = DataFormat.TwosComplement)]
        public uint next_skill_id
        {
            get { return _next_skill_id; }
            set { _next_skill_id = value; }
        }

        private uint _account_grade;
        /// <summary>
        /// account_grade is a 32-bit unsigned value, while crystal and training_book below are
        /// 64-bit.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"account_grade", DataFormat = DataFormat.TwosComplement)]
        public uint account_grade
        {
            get { return _account_grade; }
            set { _account_grade = value; }
        }

        private ulong _crystal;
        /// <summary>
        /// crystal and training_book are carried as numbers only; nothing here deducts them or
        /// compares them with an account balance.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }

        private ulong _training_book;
        [ProtoMember(7, IsRequired = true, Name = @"training_book", DataFormat = DataFormat.TwosComplement)]
        public ulong training_book
        {
            get { return _training_book; }
            set { _training_book = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
