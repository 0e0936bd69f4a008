/*
 * Builds a lookup from 188 types in the arca namespace, covering classes, nested classes and
 * enums, to fixed integers 0 through 187, and stores it in knownTypes. PASerializer derives from
 * protobuf-net's TypeModel, and the static constructor does all of the work. It fills a local
 * dictionary one entry at a time and then publishes it with a single assignment. No call order is
 * needed from callers, because the runtime runs a static constructor before the class is first
 * used.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class PASerializer : TypeModel
{
    /// <summary>
    /// The runtime runs this constructor once, before PASerializer is first touched, and blocks
    /// other threads until it finishes. If any Add below throws, the type initializer fails, and
    /// every later use of PASerializer raises TypeInitializationException rather than the original
    /// error. A bad edit to this list therefore breaks the whole serializer at its first use
    /// instead of failing quietly.
    /// </summary>
    static PASerializer()
    {
        // The capacity of 188 equals the number of entries added below (numbers 0 through 187), so
        // the dictionary is sized once and never has to grow while it is filled. If entries are
        // added without raising this figure, the code still works; the dictionary just resizes
        // itself partway through.
        Dictionary<Type, int> dic = new Dictionary<Type, int>(188);
        // Each value is the type's position in this list, starting at zero and rising by one with
        // no gaps. Dictionary.Add throws ArgumentException when a key is added twice, so listing
        // the same type a second time fails at startup. Two different types given the same number
        // are not caught, because values are never checked for uniqueness.
        dic.Add(typeof(arca.Achievement), 0);
        // Enum types get their own numbers exactly like classes. A type nested inside another is
        // named through its parent, and the nested type takes the number right after the parent's
        // own.
        dic.Add(typeof(arca.Achievement.eAchievementDisplayType), 1);
        dic.Add(typeof(arca.Achievement.eAchievementType), 2);
        dic.Add(typeof(arca.AchievementReward), 3);
        dic.Add(typeof(arca.AchievementReward.eAchievementRewardType), 4);
        dic.Add(typeof(arca.AchievementRewardResult), 5);
        dic.Add(typeof(arca.ArcaAccount), 6);
        dic.Add(typeof(arca.ArcaAccountGrade), 7);
        dic.Add(typeof(arca.ArcaCharacter), 8);
        dic.Add(typeof(arca.ArcaCharacter.Class), 9);
        dic.Add(typeof(arca.ArcaCharacter.Gender), 10);
        // Packets and their nested result enums are numbered one by one, in name order rather than
        // in request-then-reply order. For example, ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET is
        // 15, its eResultCode is 16, and the matching REQ packet is 17. This is because ACK sorts
        // before REQ.
        dic.Add(typeof(arca.ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET), 11);
        dic.Add(typeof(arca.ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET), 12);
        dic.Add(typeof(arca.ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET), 13);
        dic.Add(typeof(arca.ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET), 14);
        dic.Add(typeof(arca.ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET), 15);
        dic.Add(typeof(arca.ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET.eResultCode), 16);
        dic.Add(typeof(arca.ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET), 17);
        dic.Add(typeof(arca.ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET), 18);
        dic.Add(typeof(arca.ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET), 19);
        dic.Add(typeof(arca.ARCACLIENT_ALIVE_ACK_PACKET), 20);
        dic.Add(typeof(arca.ARCACLIENT_ALIVE_REQ_PACKET), 21);
        dic.Add(typeof(arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET), 22);
        dic.Add(typeof(arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET.eResult), 23);
        dic.Add(typeof(arca.ARCACLIENT_APP_SIGNATURE_REQ_PACKET), 24);
        dic.Add(typeof(arca.ARCACLIENT_AUTH_ERROR_NOTI_PACKET), 25);
        dic.Add(typeof(arca.ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult), 26);
        dic.Add(typeof(arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET), 27);
        dic.Add(typeof(arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult), 28);
        dic.Add(typeof(arca.ARCACLIENT_AUTHN_TOKEN_REQ_PACKET), 29);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_FINISH_ACK_PACKET), 30);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_FINISH_ACK_PACKET.eCombatFinishResult), 31);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_FINISH_REQ_PACKET), 32);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_START_ACK_PACKET), 33);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_START_ACK_PACKET.eCombatStartResult), 34);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_COMBAT_START_REQ_PACKET), 35);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET), 36);
        dic.Add(typeof(arca.ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET), 37);
        dic.Add(typeof(arca.ARCACLIENT_CHARACTER_LIST_ACK_PACKET), 38);
        dic.Add(typeof(arca.ARCACLIENT_CHARACTER_LIST_REQ_PACKET), 39);
        dic.Add(typeof(arca.ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET), 40);
        dic.Add(typeof(arca.ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode), 41);
        dic.Add(typeof(arca.ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET), 42);
        dic.Add(typeof(arca.ARCACLIENT_EVENT_LIST_ACK_PACKET), 43);
        dic.Add(typeof(arca.ARCACLIENT_EVENT_LIST_REQ_PACKET), 44);
        dic.Add(typeof(arca.ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET), 45);
        dic.Add(typeof(arca.ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode), 46);
        // A packet with no nested enum and no ACK counterpart, like this login request, takes a
        // single number. The next packet name then continues at 60.
        dic.Add(typeof(arca.ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET), 47);
        dic.Add(typeof(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET), 48);
        dic.Add(typeof(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode), 49);
        dic.Add(typeof(arca.ARCACLIENT_FINISH_QUEST_REQ_PACKET), 50);
        dic.Add(typeof(arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET), 51);
        dic.Add(typeof(arca.ARCACLIENT_GAME_CONFIG_REQ_PACKET), 52);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET), 53);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode), 54);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET), 55);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET), 56);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode), 57);
        dic.Add(typeof(arca.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET), 58);
        dic.Add(typeof(arca.ARCACLIENT_GUEST_LOGIN_REQ_PACKET), 59);
        dic.Add(typeof(arca.ARCACLIENT_HUNTING_INFO_ACK_PACKET), 60);
        dic.Add(typeof(arca.ARCACLIENT_HUNTING_INFO_REQ_PACKET), 61);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_FAVORITE_ACK_PACKET), 62);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_FAVORITE_ACK_PACKET.eFavoriteResult), 63);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_FAVORITE_REQ_PACKET), 64);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET), 65);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult), 66);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_LOCK_REQ_PACKET), 67);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET), 68);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET.eUseResult), 69);
        dic.Add(typeof(arca.ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET), 70);
        dic.Add(typeof(arca.ARCACLIENT_KUZAK_SUMMON_ACK_PACKET), 71);
        dic.Add(typeof(arca.ARCACLIENT_KUZAK_SUMMON_ACK_PACKET.eKuzakSummonResult), 72);
        dic.Add(typeof(arca.ARCACLIENT_KUZAK_SUMMON_REQ_PACKET), 73);
        dic.Add(typeof(arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET), 74);
        dic.Add(typeof(arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode), 75);
        dic.Add(typeof(arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET), 76);
        dic.Add(typeof(arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType), 77);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_ACK_PACKET), 78);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_ACK_PACKET.eResult), 79);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_CHECK_ACK_PACKET), 80);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult), 81);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_CHECK_REQ_PACKET), 82);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_REFRESH_ACK_PACKET), 83);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.eResult), 84);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_REFRESH_REQ_PACKET), 85);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_REQ_PACKET), 86);
        dic.Add(typeof(arca.ARCACLIENT_LOGIN_TOKEN_REQ_PACKET), 87);
        dic.Add(typeof(arca.ARCACLIENT_LOGOUT_ACK_PACKET), 88);
        dic.Add(typeof(arca.ARCACLIENT_LOGOUT_ACK_PACKET.eResult), 89);
        dic.Add(typeof(arca.ARCACLIENT_LOGOUT_REQ_PACKET), 90);
        dic.Add(typeof(arca.ARCACLIENT_NOTICE_ACK_PACKET), 91);
        dic.Add(typeof(arca.ARCACLIENT_NOTICE_REQ_PACKET), 92);
        dic.Add(typeof(arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET), 93);
        dic.Add(typeof(arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET.eResultCode), 94);
        dic.Add(typeof(arca.ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET), 95);
        dic.Add(typeof(arca.ARCACLIENT_QUEST_LIST_ACK_PACKET), 96);
        dic.Add(typeof(arca.ARCACLIENT_QUEST_LIST_REQ_PACKET), 97);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET), 98);
        // Types nested two levels deep follow the same pattern. RaffleTicketCfg inside the raffle
        // ticket book reply is 99, and its own nested RewardEntry is 100, placed right after it.
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg), 99);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry), 100);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET), 101);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET), 102);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode), 103);
        dic.Add(typeof(arca.ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET), 104);
        dic.Add(typeof(arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET), 105);
        dic.Add(typeof(arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.eResult), 106);
        dic.Add(typeof(arca.ARCACLIENT_REGISTER_DEVICE_REQ_PACKET), 107);
        dic.Add(typeof(arca.ARCACLIENT_RESET_SKILL_ACK_PACKET), 108);
        dic.Add(typeof(arca.ARCACLIENT_RESET_SKILL_REQ_PACKET), 109);
        dic.Add(typeof(arca.ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET), 110);
        dic.Add(typeof(arca.ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET), 111);
        dic.Add(typeof(arca.ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET), 112);
        dic.Add(typeof(arca.ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET), 113);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET), 114);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET), 115);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET), 116);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode), 117);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET), 118);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET), 119);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET), 120);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET), 121);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET), 122);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET), 123);
        dic.Add(typeof(arca.ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET), 124);
        dic.Add(typeof(arca.ARCACLIENT_SYN_AES_ACK_PACKET), 125);
        dic.Add(typeof(arca.ARCACLIENT_SYN_AES_ACK_PACKET.eResultCode), 126);
        dic.Add(typeof(arca.ARCACLIENT_SYN_AES_REQ_PACKET), 127);
        dic.Add(typeof(arca.ARCACLIENT_TAM_INFO_ACK_PACKET), 128);
        dic.Add(typeof(arca.ARCACLIENT_TAM_INFO_REQ_PACKET), 129);
        dic.Add(typeof(arca.ARCACLIENT_TELEPORT_ACK_PACKET), 130);
        dic.Add(typeof(arca.ARCACLIENT_TELEPORT_ACK_PACKET.eTeleportResult), 131);
        dic.Add(typeof(arca.ARCACLIENT_TELEPORT_REQ_PACKET), 132);
        dic.Add(typeof(arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET), 133);
        dic.Add(typeof(arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.eResult), 134);
        dic.Add(typeof(arca.ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET), 135);
        dic.Add(typeof(arca.ARCACLIENT_USER_SETTING_ACK_PACKET), 136);
        dic.Add(typeof(arca.ARCACLIENT_USER_SETTING_REQ_PACKET), 137);
        // The entries run in alphabetical order of type name, ignoring letter case. That is why
        // every ARCACLIENT packet sits between ArcaCharacter.Gender (10) and BossCombatInfo (138):
        // "arcaclient" comes after "arcacharacter" and before "boss".
        dic.Add(typeof(arca.BossCombatInfo), 138);
        dic.Add(typeof(arca.BossInfo), 139);
        dic.Add(typeof(arca.BossInfo.eBossType), 140);
        dic.Add(typeof(arca.BossStageEvent), 141);
        dic.Add(typeof(arca.BossStageEvent.eStageMode), 142);
        dic.Add(typeof(arca.BossStageEvent.ExtendData), 143);
        dic.Add(typeof(arca.BossStageInfo), 144);
        dic.Add(typeof(arca.BossStageInfo.eBossStageLevel), 145);
        dic.Add(typeof(arca.BossStageInfo.eBossStageMainReward), 146);
        dic.Add(typeof(arca.BossStageReward), 147);
        // Because case is ignored, eArcaProtocolVersion (148) and eBossStagePlayResult (149) land
        // between BossStageReward (147) and EnchantmentConfig (150). Here "earca" and "ebossst"
        // sort before "enchant". Likewise eShopTradeResult (151) falls between EnchantmentConfig
        // and Event.
        dic.Add(typeof(arca.eArcaProtocolVersion), 148);
        dic.Add(typeof(arca.eBossStagePlayResult), 149);
        dic.Add(typeof(arca.EnchantmentConfig), 150);
        dic.Add(typeof(arca.eShopTradeResult), 151);
        dic.Add(typeof(arca.Event), 152);
        dic.Add(typeof(arca.EventEffect), 153);
        dic.Add(typeof(arca.EventEffect.eEventEffectType), 154);
        dic.Add(typeof(arca.GoodsInfo), 155);
        dic.Add(typeof(arca.HuntingConfig), 156);
        dic.Add(typeof(arca.HuntingInfo), 157);
        dic.Add(typeof(arca.HuntingPoint), 158);
        dic.Add(typeof(arca.InstanceBossStage), 159);
        dic.Add(typeof(arca.InstanceBossStageMonster), 160);
        dic.Add(typeof(arca.InstanceBossStageMonster.eBossStageMonsterType), 161);
        dic.Add(typeof(arca.InventoryInfo), 162);
        // A new type inserted here in alphabetical position would take this type's number and push
        // every later entry up by one. For example, Notice would move from 174 to 175. Any code or
        // stored data that relies on a type's number would then see a different value. Appending
        // at 188 instead leaves every existing number unchanged.
        dic.Add(typeof(arca.ItemID), 163);
        dic.Add(typeof(arca.ItemInfo), 164);
        dic.Add(typeof(arca.ItemInfo.BodyParts), 165);
        dic.Add(typeof(arca.ItemInfo.eInventoryType), 166);
        dic.Add(typeof(arca.ItemInfo.eItemOptionCode), 167);
        dic.Add(typeof(arca.ItemInfo.eItemUseEffect), 168);
        dic.Add(typeof(arca.ItemInLoot), 169);
        dic.Add(typeof(arca.ItemUpdateInfo), 170);
        dic.Add(typeof(arca.ItemUpdateInfo.eItemInfoType), 171);
        dic.Add(typeof(arca.MaterialItem), 172);
        dic.Add(typeof(arca.NoneEvent), 173);
        dic.Add(typeof(arca.Notice), 174);
        // Quest's three nested enums, at 176, 177 and 178, come before QuestReward at 179. This is
        // because the dot after "Quest" sorts ahead of the letter R when names are compared.
        dic.Add(typeof(arca.Quest), 175);
        dic.Add(typeof(arca.Quest.eQuestRewardType), 176);
        dic.Add(typeof(arca.Quest.eQuestStatus), 177);
        dic.Add(typeof(arca.Quest.eQuestType), 178);
        dic.Add(typeof(arca.QuestReward), 179);
        dic.Add(typeof(arca.RaffleTicket), 180);
        dic.Add(typeof(arca.RaffleTicket.eRaffleTicketStatus), 181);
        dic.Add(typeof(arca.RaffleTicketEvent), 182);
        dic.Add(typeof(arca.RaffleTicketEvent.ExtendData), 183);
        dic.Add(typeof(arca.RequestBossStageReward), 184);
        dic.Add(typeof(arca.SkillInfo), 185);
        dic.Add(typeof(arca.SkillSet), 186);
        // UserSetting is the last entry, so the highest number is 187, one less than the count of
        // 188. Any new type appended after it would take 188, and the capacity on the dictionary's
        // construction line would need to rise to match.
        dic.Add(typeof(arca.UserSetting), 187);
        // The field is assigned only after every Add has succeeded, so knownTypes never holds a
        // partly filled map. The local dictionary is handed over directly rather than copied, and
        // this assignment replaces whatever knownTypes held before.
        knownTypes = dic;
    }
}
