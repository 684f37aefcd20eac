// Stands in for the Android host's activity, its launch intent and the intent's extras.
using System.Collections.Generic;

namespace android.app
{
    public class Activity
    {
        android.content.Intent intent;

        public Activity(android.content.Intent intent)
        {
            this.intent = intent;
        }

        public android.content.Intent getIntent()
        {
            return intent;
        }
    }
}

namespace android.content
{
    public class Intent
    {
        android.os.Bundle extras;

        public Intent(Dictionary<string, string> extras)
        {
            this.extras = new android.os.Bundle(extras);
        }

        public bool hasExtra(string name)
        {
            return extras.containsKey(name);
        }

        /// <summary>
        /// Never null in this stub; Android returns null when the intent carries no extras.
        /// </summary>
        public android.os.Bundle getExtras()
        {
            return extras;
        }
    }
}

namespace android.os
{
    public class Bundle
    {
        Dictionary<string, string> values;

        public Bundle(Dictionary<string, string> values)
        {
            this.values = values;
        }

        public bool containsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string getString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : null;
        }
    }
}
