/*
 * Reports an account's grade, its experience, the experience needed for the next grade, and a
 * maximum mana point value, all as required varint fields 1 to 4.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ArcaAccountGrade")]
    public class ArcaAccountGrade : IExtensible
    {
        private uint _grade;
        [ProtoMember(1, IsRequired = true, Name = @"grade", DataFormat = DataFormat.TwosComplement)]
        public uint grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        private ulong _exp;
        [ProtoMember(2, IsRequired = true, Name = @"exp", DataFormat = DataFormat.TwosComplement)]
        public ulong exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        /// <summary>
        /// exp and exp_for_next_grade are separate ulongs with no check between them. A reader
        /// computing the remainder has to guard against exp already exceeding the target, since
        /// unsigned subtraction such as 50 - 80 wraps by default instead of going negative.
        /// </summary>
        private ulong _exp_for_next_grade;
        [ProtoMember(3, IsRequired = true, Name = @"exp_for_next_grade", DataFormat = DataFormat.TwosComplement)]
        public ulong exp_for_next_grade
        {
            get { return _exp_for_next_grade; }
            set { _exp_for_next_grade = value; }
        }

        private uint _max_mana_point;
        [ProtoMember(4, IsRequired = true, Name = @"max_mana_point", DataFormat = DataFormat.TwosComplement)]
        public uint max_mana_point
        {
            get { return _max_mana_point; }
            set { _max_mana_point = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
