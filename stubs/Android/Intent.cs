// Stand-in for Android's share intent (android.content.Intent): holds what is to be shared.
using System.Collections.Generic;

namespace Android
{
    public class Intent
    {
        public const string ACTION_SEND = "android.intent.action.SEND";
        public const string EXTRA_TEXT = "android.intent.extra.TEXT";
        public const string EXTRA_STREAM = "android.intent.extra.STREAM";

        public string Action;
        public string Type;
        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent setAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent setType(string type)
        {
            Type = type;
            return this;
        }

        /// <summary>
        /// putExtra takes any object here, where Android's Intent has typed overloads such as
        /// String and Parcelable.
        /// </summary>
        public Intent putExtra(string name, object value)
        {
            Extras[name] = value;
            return this;
        }
    }
}
