/*
 * Wraps Unity's JsonUtility for data it cannot map directly. A bare JSON array is parsed by
 * nesting it under the "values" field of JsonArray. A push message keeps its extras as key/value
 * pairs and builds a dictionary from them on first request.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UrbanAirship
{
    [System.Serializable]
    class JsonArray<T>
    {
        public T[] values;

        public static JsonArray<T> FromJson(string jsonString)
        {
            // Doubled braces are literal in string.Format, so "[1,2]" becomes { "values": [1,2]},
            // which JsonUtility maps onto the values field.
            var arrayJson = string.Format("{{ \"{0}\": {1}}}", "values", jsonString);
            return JsonUtility.FromJson<JsonArray<T>>(arrayJson);
        }

        public IEnumerable<T> AsEnumerable()
        {
            // Yields an empty sequence instead of null when no values were set.
            if (values == null)
            {
                return new T[] {}.AsEnumerable();
            }

            return values.AsEnumerable();
        }

        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [System.Serializable]
    public class PushMessage
    {
        [SerializeField]
        private string alert;

        [SerializeField]
        private string identifier;

        [SerializeField]
        private Extra[] extras;

        [System.Serializable]
        private class Extra
        {
            public string key;   
            public string value;
        }

        public string Alert
        {
            get
            {
                return this.alert;
            }
        }

        public string Identifier
        {
            get
            {
                return this.identifier;
            }
        }

        private Dictionary<string, string> extrasDictionary;
        public Dictionary<string, string> Extras
        {
            get
            {

                if (this.extras == null)
                {
                    return null;
                }

                // Built once and cached; a repeated key makes Add throw.
                if (this.extrasDictionary == null)
                {
                    this.extrasDictionary = new Dictionary<string, string>();
                    foreach (var extra in extras)
                    {
                        this.extrasDictionary.Add(extra.key, extra.value);
                    }
                }

                return this.extrasDictionary;
            }
        }

        internal static PushMessage FromJson(string jsonString)
        {
                var message = JsonUtility.FromJson<PushMessage>(jsonString);

            // A message with none of the three fields set gives null rather than an empty object.
            if (message.Alert == null && message.Identifier == null  && message.Extras == null)
                {
                    return null;
                }
                return  message;
        }
    }
}
