/*
 * Parses the server's event list packet into Schedule objects and converts single event effects
 * between protobuf messages and local data classes. MakeData turns each event's start and end unix
 * times into a Schedule and decodes every effect's raw bytes into a BossStageData or
 * RaffleTicketData, using a type table filled at construction. DataToStream runs the reverse path,
 * building a message from a data object and serializing it to bytes. Schedule records which
 * content kinds it holds in a flag array indexed by the Contents enum.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using arca;
using ProtoBuf;


public class RALTENORGameData_Event
{
    #region Field
    /// <summary>
    /// Cleared and refilled on each MakeData call rather than replaced, so a list returned earlier
    /// changes on the next call.
    /// </summary>
    private List<Schedule> m_eventDataRoot;

    /// <summary>
    /// Maps each effect type to the protobuf class used to decode its raw bytes.
    /// </summary>
    private Dictionary<EventEffect.eEventEffectType, System.Type> m_dictEventEffectType = new Dictionary<EventEffect.eEventEffectType, System.Type>();
    #endregion



    #region Singleton
    private static RALTENORGameData_Event instance = null;

    public static RALTENORGameData_Event GetInstance()
    {
        if (instance == null)
        {
            instance = new RALTENORGameData_Event();
        }
        return instance;
    }


    private RALTENORGameData_Event()
    {
        init();
    }
    #endregion





    #region Public Method

    /// <summary>
    /// Builds one Schedule per event in packet order and returns the shared m_eventDataRoot list
    /// itself. Effects that fail to decode are left out, so a schedule may hold no data at all.
    /// </summary>
    public List<Schedule> MakeData(ARCACLIENT_EVENT_LIST_ACK_PACKET packet)
    {
        initEventDataRoot();

        foreach (Event sourceEvent in packet.events)
        {
            if (sourceEvent.is_activatedSpecified) // 검사용
            {
                Debug.Log("[The first anniversary Event][isActivated] : " + sourceEvent.is_activated);
            }

            Schedule schedule = new Schedule(sourceEvent.utc_start_unix_time, sourceEvent.utc_end_unix_time);

            foreach (EventEffect eventEffect in sourceEvent.event_effects)
            {
                EventData convertData = protoDataToData(eventEffect);
                if (convertData != null)
                {
                    schedule.InserData(convertData);
                }
            }


            m_eventDataRoot.Add(schedule);
        }

        return m_eventDataRoot;
    }

    /// <summary>
    /// Returns null when the data cannot become a message: effect types other than BOSS_STAGE and
    /// RAFFLE_TICKET, or an object whose class does not match its EffectType.
    /// </summary>
    public byte[] DataToStream(EventData data)
    {
        var protoData = dataToProtoData(data);
        if (protoData == null)
        {
            return null;
        }

        return protoDataToStream(data.EffectType, protoData);
    }
    #endregion



    #region Private Method
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so this runs only from the private constructor,
    /// once per instance.
    /// </summary>
    private void init()
    {
        m_dictEventEffectType.Add(EventEffect.eEventEffectType.NONE, typeof(NoneEvent));
        m_dictEventEffectType.Add(EventEffect.eEventEffectType.BOSS_STAGE, typeof(BossStageEvent));
        m_dictEventEffectType.Add(EventEffect.eEventEffectType.RAFFLE_TICKET, typeof(RaffleTicketEvent));
    }

    private void initEventDataRoot()
    {
        if (m_eventDataRoot == null)
        {
            m_eventDataRoot = new List<Schedule>();
        }
        else
        {
            m_eventDataRoot.Clear();
        }
    }

    /// <summary>
    /// 일단은 paramteter를 그대로 넣었다가 이 시점에 맞는 데이터를 추린다거나 convert가 필요해지면 여기서 해야 됨
    /// </summary>
    /// <param name="protoData"></param>
    /// <returns></returns>
    private EventData protoDataToData(EventEffect protoData)
    {
        // Effects without raw data yield null and MakeData skips them.
        if (protoData.msg_raw_dataSpecified == false)
        {
            return null;
        }

        // Only BOSS_STAGE and RAFFLE_TICKET are decoded; NONE and any other type log an error and
        // return null, although NONE is in the type table.
        switch (protoData.type)
        {
            case EventEffect.eEventEffectType.BOSS_STAGE:
                {
                    BossStageEvent streamData
                         = (BossStageEvent)streamToProtoData(protoData.type, protoData.msg_raw_data);

                    return new BossStageData(protoData.type,
                                            streamData.stage_mode, streamData.bonus_percent,
                                            streamData.extend_data_list);
                }

            case EventEffect.eEventEffectType.RAFFLE_TICKET:
                {
                    RaffleTicketEvent streamData
                        = (RaffleTicketEvent)streamToProtoData(protoData.type, protoData.msg_raw_data);

                    return new RaffleTicketData(protoData.type, streamData.multiple_value, streamData.extend_data_list);
                }

            default:
                {
                    Debug.LogError("[ONE YEAR EVENT]: unknown effect type!!");
                    return null;
                }
        }
    }

    /// <summary>
    /// Copies the bytes into a fresh stream and rewinds to position 0, since reading starts at the
    /// current position, which after Write is the end. The table lookup picks the message class; a
    /// type missing from the table throws KeyNotFoundException.
    /// </summary>
    private IExtensible streamToProtoData(EventEffect.eEventEffectType type, byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            memoryStream.Write(bytes, 0, bytes.Length);
            memoryStream.Position = 0;

            PASerializer serializer = new PASerializer();
            return (IExtensible)serializer.Deserialize(memoryStream, null, m_dictEventEffectType[type]);
        }
    }

    /// <summary>
    /// Rebuilds a protobuf message field by field from local data, the reverse of protoDataToData.
    /// An object whose class does not match its EffectType fails the as cast and yields null.
    /// </summary>
    private IExtensible dataToProtoData(EventData data)
    {
        switch (data.EffectType)
        {
            case EventEffect.eEventEffectType.BOSS_STAGE:
                {
                    BossStageData convertData = data as BossStageData;
                    if (convertData == null)
                    {
                        return null;
                    }

                    var protoData = new BossStageEvent();
                    protoData.stage_mode = convertData.Mode;
                    protoData.bonus_percent = convertData.BonusPercent;

                    foreach (BossStageData.ExtendData extendData in convertData.ExtendList)
                    {
                        var extend = new BossStageEvent.ExtendData();
                        extend.boss_stage_id = extendData.BossStageID;
                        extend.original_mana = extendData.OrignMana;
                        extend.event_mana = extendData.EventMana;

                        protoData.extend_data_list.Add(extend);
                    }

                    return protoData;
                }

            case EventEffect.eEventEffectType.RAFFLE_TICKET:
                {
                    RaffleTicketData convertData = data as RaffleTicketData;
                    if (convertData == null)
                    {
                        return null;
                    }

                    var protoData = new RaffleTicketEvent();
                    protoData.multiple_value = convertData.Multiple;
                    foreach (RaffleTicketData.ExtendData extendData in convertData.ExtendList)
                    {
                        var extend = new RaffleTicketEvent.ExtendData();
                        extend.grade = extendData.Grade;
                        extend.original_amount = extendData.OriginAmount;
                        extend.event_amount = extendData.EventAmount;

                        protoData.extend_data_list.Add(extend);
                    }

                    return protoData;
                }

            default:
                {
                    return null;
                }
        }
    }

    /// <summary>
    /// The cast by type checks again that the message class matches the effect type; a mismatch or
    /// any other type returns null instead of serializing. ToArray returns only the bytes written,
    /// independent of the stream position.
    /// </summary>
    private byte[] protoDataToStream(EventEffect.eEventEffectType type, IExtensible protoData)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            PASerializer serializer = new PASerializer();

            if (type == EventEffect.eEventEffectType.RAFFLE_TICKET)
            {
                protoData = protoData as RaffleTicketEvent;
            }
            else if (type == EventEffect.eEventEffectType.BOSS_STAGE)
            {
                protoData = protoData as BossStageEvent;
            }
            else
            {
                return null;
            }

            if (protoData == null)
            {
                return null;
            }

            serializer.Serialize(ms, protoData);
            return ms.ToArray();
        }
    }
    #endregion




    #region Class
    /// <summary>
    /// Base for decoded effect data; it stores only the effect type, and the parameterless
    /// constructor sets it to NONE.
    /// </summary>
    public class EventData
    {
        public EventData()
        {
            m_effectType = EventEffect.eEventEffectType.NONE;
        }

        public EventData(EventEffect.eEventEffectType type)
        {
            m_effectType = type;
        }

        public EventEffect.eEventEffectType EffectType { get { return m_effectType; } }

        private EventEffect.eEventEffectType m_effectType;
    }


    /// <summary>
    /// Raffle ticket effect: a multiplier plus per-grade original and event amounts.
    /// </summary>
    public class RaffleTicketData : EventData
    {
        private uint m_multiple;
        private List<RaffleTicketData.ExtendData> m_extendList = new List<RaffleTicketData.ExtendData>();

        public RaffleTicketData()
        {
            m_multiple = 0;
        }
        /// <summary>
        /// Builds from decoded protobuf entries, copying each into a new local ExtendData.
        /// </summary>
        public RaffleTicketData(EventEffect.eEventEffectType type, uint multiple, List<RaffleTicketEvent.ExtendData> extendDataList)
            : base(type)
        {
            m_multiple = multiple;

            foreach (RaffleTicketEvent.ExtendData extendData in extendDataList)
            {
                var extend = new RaffleTicketData.ExtendData(extendData.grade, extendData.original_amount, extendData.event_amount);
                m_extendList.Add(extend);
            }
        }

        /// <summary>
        /// Builds from local entries, copying each so the new object shares no ExtendData instances
        /// with the source list.
        /// </summary>
        public RaffleTicketData(EventEffect.eEventEffectType type, uint multiple, List<RaffleTicketData.ExtendData> extendList)
            : base(type)
        {
            m_multiple = multiple;

            foreach (RaffleTicketData.ExtendData extendData in extendList)
            {
                var extend = new RaffleTicketData.ExtendData(extendData.Grade, extendData.OriginAmount, extendData.EventAmount);
                m_extendList.Add(extend);
            }
        }

        public uint Multiple { get { return m_multiple; } }

        public List<RaffleTicketData.ExtendData> ExtendList { get { return m_extendList; } }

        /// <summary>
        /// Uses the first entry with the given grade. A missing grade returns UNDEFINED_AMOUNT,
        /// which starts at 0, so a stored amount of 0 and a missing grade give the same result.
        /// </summary>
        public ulong FindOriginAmount(uint grade)
        {
            var find = m_extendList.Find(x => x.Grade == grade);

            if (find == null)
            {
                return ExtendData.UNDEFINED_AMOUNT;
            }

            return find.OriginAmount;
        }

        /// <summary>
        /// Same lookup as FindOriginAmount, returning the event amount.
        /// </summary>
        public ulong FindEventAmount(uint grade)
        {
            var find = m_extendList.Find(x => x.Grade == grade);

            if (find == null)
            {
                return ExtendData.UNDEFINED_AMOUNT;
            }

            return find.EventAmount;
        }

        public class ExtendData
        {
            private uint m_grade;
            private ulong m_originAmount;
            private ulong m_eventAmount;

            public static ulong UNDEFINED_AMOUNT = 0;

            public ExtendData(uint grade, ulong originAmount, ulong eventAmount)
            {
                m_grade = grade;
                m_originAmount = originAmount;
                m_eventAmount = eventAmount;
            }

            public uint Grade { get { return m_grade; } }
            public ulong OriginAmount { get { return m_originAmount; } }
            public ulong EventAmount { get { return m_eventAmount; } }
        }

    }


    /// <summary>
    /// Boss stage effect: a stage mode and bonus percent plus per-stage original and event mana.
    /// </summary>
    public class BossStageData : EventData
    {
        private BossStageEvent.eStageMode m_mode;
        private uint m_bonusPercent;
        private List<BossStageData.ExtendData> m_extendList = new List<BossStageData.ExtendData>();

        public BossStageData()
        {
            m_mode = BossStageEvent.eStageMode.NONE;
            m_bonusPercent = 0;
        }
        public BossStageData(EventEffect.eEventEffectType type, BossStageEvent.eStageMode mode, uint bonusPercent,
                                List<BossStageEvent.ExtendData> extendDataList)
            : base(type)
        {
            m_mode = mode;
            m_bonusPercent = bonusPercent;

            foreach (BossStageEvent.ExtendData extendData in extendDataList)
            {
                var extend = new BossStageData.ExtendData(extendData.boss_stage_id, extendData.original_mana, extendData.event_mana);
                m_extendList.Add(extend);
            }
        }

        /// <summary>
        /// Returned by the Find methods when no entry has the given stage ID; it starts at 0, so it
        /// cannot be told apart from a stored mana of 0.
        /// </summary>
        public static uint UNDEFINED_MANA_POINT = 0;

        public BossStageEvent.eStageMode Mode { get { return m_mode; } }
        public uint BonusPercent { get { return m_bonusPercent; } }
        public List<BossStageData.ExtendData> ExtendList { get { return m_extendList; } }

        /// <summary>
        /// If stage IDs repeat, the first matching entry wins.
        /// </summary>
        public ulong FindOriginMana(uint bossStageID)
        {
            var find = m_extendList.Find(x => x.BossStageID == bossStageID);
            if (find != null)
            {
                return find.OrignMana;
            }
            return UNDEFINED_MANA_POINT;
        }

        public ulong FindEventMana(uint bossStageID)
        {
            var find = m_extendList.Find(x => x.BossStageID == bossStageID);
            if (find != null)
            {
                return find.EventMana;
            }

            return UNDEFINED_MANA_POINT;
        }

        public class ExtendData
        {
            private uint m_bossStageId;
            private ulong m_originMana;
            private ulong m_eventMana;

            public ExtendData(uint bossStageId, ulong originMana, ulong eventMana)
            {
                m_bossStageId = bossStageId;
                m_originMana = originMana;
                m_eventMana = eventMana;
            }

            public uint BossStageID { get { return m_bossStageId; } }
            public ulong OrignMana { get { return m_originMana; } }
            public ulong EventMana { get { return m_eventMana; } }
        }
    }


    public class Schedule
    {
        /// <summary>
        /// Converts both unix times to DateTime once, casting to long first; the scheduler compares
        /// these DateTime values with the server time.
        /// </summary>
        public Schedule(ulong startUnixTime, ulong endUnixTime)
        {
            m_StartUnixTime = startUnixTime;
            m_EndUnixTime = endUnixTime;
            m_StartDateTime = PAGameDataManager.instance.UnixtimeToDatetime((long)m_StartUnixTime);
            m_EndDateTime = PAGameDataManager.instance.UnixtimeToDatetime((long)m_EndUnixTime);
            initContentsFlags();
        }

        public ulong StartUnixTime { get { return m_StartUnixTime; } }
        public ulong EndUnixTime { get { return m_EndUnixTime; } }


        public System.DateTime StartDateTime { get { return m_StartDateTime; } }
        public System.DateTime EndDateTime { get { return m_EndDateTime; } }


        public List<RALTENORGameData_Event.EventData> List { get { return m_List; } }


        /// <summary>
        /// Appends the data and marks its content kind present; several entries of one kind are all
        /// kept in List while the flag is simply set again.
        /// </summary>
        public void InserData(RALTENORGameData_Event.EventData data)
        {
            m_List.Add(data);
            setContentsFlag(data, true);
        }

        /// <summary>
        /// Returns the first entry of the matching effect type, or null. BEGIN and END convert to
        /// NONE, so they only find entries stored with effect type NONE.
        /// </summary>
        public RALTENORGameData_Event.EventData FindData(RALTENORGameData_Event.Contents contents)
        {
            var find = m_List.Find(x => x.EffectType == ConvertToArcaEventEffectType(contents));
            return find;
        }


        /// <summary>
        /// Indexes the flag array directly; END equals the array length, so passing it throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool HasContents(Contents type) { return m_ContentsFlags[(int)type]; }

        #region Helper Method
        /// <summary>
        /// Field initializers run before the constructor body, so the array already exists when
        /// this is called.
        /// </summary>
        private void initContentsFlags()
        {
            for (int indexForInition = 0; indexForInition < m_ContentsFlags.Length; ++indexForInition)
            {
                m_ContentsFlags[indexForInition] = false;
            }
        }

        private void setContentsFlag(EventData data, bool flag)
        {
            // BOSS_STAGE maps to index 1 and RAFFLE_TICKET to 2; any other effect type maps to
            // END, index 3, which the length check drops, so no flag is set.
            int foundIndex = (int)ConvertToContents(data.EffectType);
            setContentsFlag(foundIndex, flag);
        }

        private void setContentsFlag(int index, bool flag)
        {
            if (index >= m_ContentsFlags.Length)
            {
                return;
            }
            m_ContentsFlags[index] = flag;
        }
        #endregion

        private ulong m_StartUnixTime;
        private ulong m_EndUnixTime;

        private System.DateTime m_StartDateTime;
        private System.DateTime m_EndDateTime;

        /// <summary>
        /// Sized by Contents.END, giving slots 0 to 2; setContentsFlag never sets slot 0, which
        /// belongs to BEGIN.
        /// </summary>
        private bool[] m_ContentsFlags = new bool[(int)Contents.END];

        private List<RALTENORGameData_Event.EventData> m_List = new List<RALTENORGameData_Event.EventData>();
    }
    #endregion



    #region Utility Method
    /// <summary>
    /// Contents values without a matching effect type, such as BEGIN and END, become NONE.
    /// </summary>
    public static arca.EventEffect.eEventEffectType ConvertToArcaEventEffectType(Contents contents)
    {
        switch (contents)
        {
            case Contents.BOSS_STAGE:
                return EventEffect.eEventEffectType.BOSS_STAGE;

            case Contents.RAFFLE_TICKET:
                return EventEffect.eEventEffectType.RAFFLE_TICKET;

            default:
                break;
        }

        return EventEffect.eEventEffectType.NONE;
    }

    /// <summary>
    /// Every effect type other than BOSS_STAGE and RAFFLE_TICKET, including NONE, becomes END,
    /// which callers treat as no content kind.
    /// </summary>
    public static Contents ConvertToContents(EventEffect.eEventEffectType effectType)
    {
        switch (effectType)
        {
            case EventEffect.eEventEffectType.BOSS_STAGE:
                return Contents.BOSS_STAGE;

            case EventEffect.eEventEffectType.RAFFLE_TICKET:
                return Contents.RAFFLE_TICKET;

            default:
                break;
        }

        return Contents.END;
    }
    #endregion





    /// <summary>
    /// BEGIN and END are bounds, not content kinds: the scheduler loops run from BEGIN+1 to below
    /// END, and END sizes the Schedule flag array, so a kind placed at or after END would be
    /// skipped by both.
    /// </summary>
    public enum Contents
    {
        BEGIN = 0,
        BOSS_STAGE = 1,
        RAFFLE_TICKET = 2,
        END = 3
    }

}
