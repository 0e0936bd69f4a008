/*
 * Describes a raffle event as a required multiplier plus a repeated list of per-grade entries.
 * Each entry gives a grade with an original and an event amount. The list is a repeated field, so
 * an empty list writes nothing and reads back as empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"RaffleTicketEvent")]
    public class RaffleTicketEvent : IExtensible
    {
        private uint _multiple_value;
        /// <summary>
        /// This class does not apply multiple_value to the amounts; it is only carried.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"multiple_value", DataFormat = DataFormat.TwosComplement)]
        public uint multiple_value
        {
            get { return _multiple_value; }
            set { _multiple_value = value; }
        }

        /// <summary>
        /// The list is created with the object and has no setter, so readers fill it in place and
        /// callers add to it rather than replace it. Reading a message into an instance that
        /// already has entries appends to them.
        /// </summary>
        private readonly List<RaffleTicketEvent.ExtendData> _extend_data_list = new List<RaffleTicketEvent.ExtendData>();
        [ProtoMember(2, Name = @"extend_data_list", DataFormat = DataFormat.Default)]
        public List<RaffleTicketEvent.ExtendData> extend_data_list
        {
            get { return _extend_data_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Each entry is its own nested message with three required fields, so every entry carries
        /// all three values.
        /// </summary>
        [global::System.Serializable, ProtoContract(Name = @"ExtendData")]
        public class ExtendData : IExtensible
        {
            private uint _grade;
            [ProtoMember(1, IsRequired = true, Name = @"grade", DataFormat = DataFormat.TwosComplement)]
            public uint grade
            {
                get { return _grade; }
                set { _grade = value; }
            }

            private ulong _original_amount;
            [ProtoMember(2, IsRequired = true, Name = @"original_amount", DataFormat = DataFormat.TwosComplement)]
            public ulong original_amount
            {
                get { return _original_amount; }
                set { _original_amount = value; }
            }

            /// <summary>
            /// event_amount is sent alongside original_amount rather than computed from it and
            /// multiple_value here.
            /// </summary>
            private ulong _event_amount;
            [ProtoMember(3, IsRequired = true, Name = @"event_amount", DataFormat = DataFormat.TwosComplement)]
            public ulong event_amount
            {
                get { return _event_amount; }
                set { _event_amount = value; }
            }

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
