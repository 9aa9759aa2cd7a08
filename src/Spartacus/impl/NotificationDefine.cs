/*
 * String keys for notifications, each a compile-time constant whose text in most cases is
 * identical to its own name. The class has no access modifier, so it is internal and visible only
 * within its assembly. Several names share one value, so they stand for a single notification
 * rather than distinct ones.
 */
using System;

namespace Assets.valdaren.Spartacus.impl
{
    class NotificationDefine
    {
        /// <summary>
        /// Each value spells its own identifier, so a key seen at run time can be matched to its
        /// constant by its text.
        /// </summary>
        public const String NOTIFICATION_MYINFO_CHANGED = "NOTIFICATION_MYINFO_CHANGED";
        public const String NOTIFICATION_SOLDIERINFO_CHANGED = "NOTIFICATION_SOLDIERINFO_CHANGED";
        public const String NOTIFICATION_SOLDIERINFO_REMOVE = "NOTIFICATION_SOLDIERINFO_REMOVE";
        public const String NOTIFICATION_FRIEND_CHANGED = "NOTIFICATION_FRIEND_CHANGED";
        public const String NOTIFICATION_EQUIPMENT_DELETED = "NOTIFICATION_EQUIPMENT_DELETED";
        public const String NOTIFICATION_EQUIPMENT_COUNTCHANGE = "NOTIFICATION_EQUIPMENT_COUNTCHANGE";
        public const String NOTIFICATION_EQUIPMENT_NEW = "NOTIFICATION_EQUIPMENT_NEW";
        public const String NOTIFICATION_EQUIPMENT_CHANGE = "NOTIFICATION_EQUIPMENT_CHANGE";
        public const String NOTIFICATION_ROUND_CHANGED = "NOTIFICATION_ROUND_CHANGED";
        public const String NOTIFICATION_CONSTELLATION_CHANGED = "NOTIFICATION_CONSTELLATION_CHANGED";
        public const String NOTIFICATION_SKILL_CHANGED = "NOTIFICATION_SKILL_CHANGED";
        public const String NOTIFICATION_SOLDIERMENU_SHOWING = "NOTIFICATION_SOLDIERMENU_SHOWING";
        public const String NOTIFICATION_SOLDIERMENU_CLOSING = "NOTIFICATION_SOLDIERMENU_CLOSING";
        public const String NOTIFICATION_FORMATION_SHOWING = "NOTIFICATION_FORMATION_SHOWING";
        public const String NOTIFICATION_FORMATION_CLOSING = "NOTIFICATION_FORMATION_CLOSING";
        public const String NOTIFICATION_EXPLORE_CHANGED = "NOTIFICATION_EXPLORE_CHANGED";
        public const String NOTIFICATION_GUIDE_CHANGED = "NOTIFICATION_GUIDE_CHANGED";
        public const String NOTIFICATION_STORY_CHANGED = "NOTIFICATION_STORY_CHANGED";
        public const String NOTIFICATION_GUIDE_RETURN = "NOTIFICATION_GUIDE_RETURN";
        public const String NOTIFICATION_HALL_RETURN = "NOTIFICATION_HALL_RETURN";
        public const String NOTIFICATION_SEARCH_RETURN = "NOTIFICATION_SEARCH_RETURN";
        public const String NOTIFICATION_DELETE_ARROW = "NOTIFICATION_DELETE_ARROW";
        public const String NOTIFICATION_SHOW_ARROW = "NOTIFICATION_SHOW_ARROW";
        public const String NOTIFICATION_CHANGE_SMITH = "NOTIFICATION_CHANGE_SMITH";
        public const String NOTIFICATION_APP_STORE = "NOTIFICATION_APP_STORE";
        public const String NOTIFICATION_ITOOLS_WINCLOSE = "NOTIFICATION_ITOOLS_WINCLOSE";
        /// <summary>
        /// Breaks the name-equals-value pattern: it holds "NOTIFICATION_LOG_IN", the same string as
        /// NOTIFICATION_KY_LOG, NOTIFICATION_91IOS_LOG and NOTIFICATION_LOG_IN, so all four are one
        /// key wherever the value is compared.
        /// </summary>
        public const String NOTIFICATION_ITOOLS_LOG = "NOTIFICATION_LOG_IN";
        /// <summary>
        /// Unlike the login alias above it, the logout key keeps its own text.
        /// </summary>
        public const String NOTIFICATION_ITOOLS_LOGOUT = "NOTIFICATION_ITOOLS_LOGOUT";
        public const String NOTIFICATION_KY_LOG = "NOTIFICATION_LOG_IN";
        public const String NOTIFICATION_91IOS_LOG = "NOTIFICATION_LOG_IN";
        public const String NOTIFICATION_LOG_IN = "NOTIFICATION_LOG_IN";
        public const String NOTIFICATION_KAKAOMAIN = "NOTIFICATION_KAKAOMAIN";
        public const String NOTIFICATION_KAKAOFIRSTORNOT = "NOTIFICATION_KAKAOFIRSTORNOT";
        public const String NOTIFICATION_KAKAOLOCALOK = "NOTIFICATION_KAKAOLOCALOK";
        public const String NOTIFICATION_MAIL_HASNEWMAIL = "NOTIFICATION_MAIL_HASNEWMAIL";
        public const String NOTIFICATION_INPUT_SENDMSG = "NOTIFICATION_INPUT_SENDMSG";
        /// <summary>
        /// The only key without the NOTIFICATION_ prefix; its value still matches its name.
        /// </summary>
        public const String APP_HIDE_LOADING = "APP_HIDE_LOADING";
    }
}
