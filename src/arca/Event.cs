/*
 * An event window as a protobuf-net message: required UTC start and end times as unsigned Unix
 * times, a repeated list of EventEffect entries and an optional activation flag. The flag uses a
 * nullable backing field with a Specified property, so an absent flag reads as false yet can be
 * told apart from an explicit false. Nothing here compares the start and end times.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"Event")]
    public class Event : IExtensible
    {
        /// <summary>
        /// Stored as ulong; this class does not fix the unit of the Unix time.
        /// </summary>
        private ulong _utc_start_unix_time;
        [ProtoMember(1, IsRequired = true, Name = @"utc_start_unix_time", DataFormat = DataFormat.TwosComplement)]
        public ulong utc_start_unix_time
        {
            get { return _utc_start_unix_time; }
            set { _utc_start_unix_time = value; }
        }

        private ulong _utc_end_unix_time;
        [ProtoMember(2, IsRequired = true, Name = @"utc_end_unix_time", DataFormat = DataFormat.TwosComplement)]
        public ulong utc_end_unix_time
        {
            get { return _utc_end_unix_time; }
            set { _utc_end_unix_time = value; }
        }

        /// <summary>
        /// Readonly and never replaced; deserialization and callers add effects to this same list.
        /// </summary>
        private readonly List<EventEffect> _event_effects = new List<EventEffect>();
        [ProtoMember(3, Name = @"event_effects", DataFormat = DataFormat.Default)]
        public List<EventEffect> event_effects
        {
            get { return _event_effects; }
        }

        private bool? _is_activated;
        [ProtoMember(4, IsRequired = false, Name = @"is_activated", DataFormat = DataFormat.Default)]
        public bool is_activated
        {
            // An unset flag reads as false; use is_activatedSpecified to tell absence from an
            // explicit false.
            get { return _is_activated ?? default(bool); }
            set { _is_activated = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_activatedSpecified
        {
            get { return _is_activated != null; }
            set
            {
                // Changes state only on a real change: true on an unset flag stores an explicit
                // false, and false clears it.
                if (value == (_is_activated == null))
                    _is_activated = value ? this.is_activated : (bool?)null;
            }
        }
        private bool ShouldSerializeis_activated() { return is_activatedSpecified; }
        private void Resetis_activated() { is_activatedSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
