/*
 * Turns JSON text into a tree of JsonData nodes and reads typed values back out of it. JsonReader
 * walks a Newtonsoft JObject recursively: primitives become boxed .NET values, nested objects
 * become child JsonData nodes, and arrays become List<object>. The typed readers on JsonData
 * return false and leave their ref argument untouched when the key is missing or the stored type
 * doesn't fit. GetFullPathValue chains Child lookups along a dotted path to reach nested keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ElreTor
{
    public class JsonReader
    {
        public static JsonData CreateDictionary(string dataText)
        {
            // Only a top-level JSON object works: any other root gives null from the as-cast, and
            // the private overload then throws when it iterates over it.
            return CreateDictionary(JsonConvert.DeserializeObject<JToken>(dataText) as JObject);
        }

        private static JsonData CreateDictionary(JObject data)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();

            foreach (var keyValue in data)
            {
                var value = keyValue.Value;

                JValue data_value = value as JValue;

                if (null != data_value)
                {
                    // JValue.Value carries the boxed primitive, so integers arrive as long and
                    // fractions as double, while a JSON null is stored as a null entry.
                    ret.Add(keyValue.Key, data_value.Value);

                    continue;
                }

                JObject data_dictionary = value as JObject;

                if (null != data_dictionary)
                {
                    // Each nested object gets its own JsonData, which Child and GetFullPathValue
                    // later descend into.
                    ret.Add(keyValue.Key, CreateDictionary(data_dictionary));

                    continue;
                }

                JArray data_array = value as JArray;

                if (null != data_array)
                {
                    List<object> list = new List<object>();

                    foreach (var subValue in data_array)
                    {
                        if (subValue is JObject)
                        {
                            list.Add(CreateDictionary(subValue as JObject));
                        }
                        else
                        {
                            // Primitive elements are unwrapped like top-level primitives; nested
                            // arrays are kept as the JToken itself.
                            list.Add(subValue is JValue ? (subValue as JValue).Value : subValue);
                        }
                    }

                    // Arrays are always stored as List<object>, the exact type that Array and
                    // ArrayJsonData test for.
                    ret.Add(keyValue.Key, list);

                    continue;
                }
            }

            return new JsonData(ret);
        }
    }

    public partial class JsonData
    {
        /// <summary>
        /// The constructor replaces this initializer, so Data is the very dictionary passed in, not
        /// a copy.
        /// </summary>
        public Dictionary<string, Object> Data { get; } = new Dictionary<string, Object>();

        public JsonData(Dictionary<string, Object> data)
        {
            Data = data;
        }

        public List<string> Keys => Data.Keys.ToList();

        public Object Value(string key)
        {
            // This uses the dictionary indexer, so a missing key throws KeyNotFoundException
            // instead of returning false.
            return Data[key];
        }

        public Type GetValueType(string key)
        {
            return Data[key].GetType();
        }
        public bool ContainsKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public bool GetFullPathValue<T>(string path, ref T ret)
        {
            bool result = false;
            // Splitting on '.' means keys that contain a dot can't be addressed. For example,
            // "systems.b-loop-for-revit.authorities" gives three segments: the first two are
            // descended into and the last is read.
            var routes = path.Split('.');
            JsonData json = this;

            for (int i = 0; i < routes.Length; i++)
            {
                if (i < routes.Length - 1)
                {
                    // For "items[2]", '[' sits at index 5, so the key is "items" and the text from
                    // 6 up to the last character, "2", is the index. A '[' at position 0 is taken
                    // as part of a plain key.
                    int index = routes[i].IndexOf('[');

                    if (0 < index)
                    {
                        string jsonKey = routes[i].Substring(0, index);

                        List<JsonData> list = null;
                        result = json.GetValue(jsonKey, ref list);

                        int arrayIndex = -1;

                        if (Int32.TryParse(routes[i].Substring(index + 1, routes[i].Length - index - 2), out arrayIndex))
                        {
                            json = list[arrayIndex];
                            result = true;
                        }
                    }
                    else
                    {
                        // Passing json by ref moves the cursor to the child; on failure it stays
                        // put and the loop stops.
                        result = json.Child(routes[i], ref json);
                    }
                }
                else
                {
                    // Only the final segment writes into ret; the earlier steps never touch it.
                    result = json.GetValue(routes[i], ref ret);
                }

                if (result == false)
                {
                    break;
                }
            }

            return result;
        }
        public bool Child(string key, ref JsonData dataJson)
        {
            bool result = false;

            if (Data.ContainsKey(key))
            {
                object data = Data[key];

                // The type must match exactly, so a primitive or list under the key returns false.
                if (data.GetType() == typeof(JsonData))
                {
                    dataJson = (JsonData)data;
                    result = true;
                }
            }

            return result;
        }
        public bool Double(string key, ref double dataDouble)
        {
            bool result = false;
            double dataParse = 0.0;

            if (Data.ContainsKey(key))
            {
                var data = Data[key];

                if (data.GetType() == typeof(string))
                {
                    if (double.TryParse((string)data, out dataParse))
                    {
                        dataDouble = dataParse;
                        result = true;
                    }
                }
                else
                {
                    // Non-string values go through ToString, so a stored long 5 parses to 5.0,
                    // while a bool gives "True" and fails.
                    if (double.TryParse(data.ToString(), out dataParse))
                    {
                        dataDouble = dataParse;
                        result = true;
                    }
                }
            }

            return result;
        }
        public bool Integer(string key, ref int dataInteger)
        {
            bool result = false;
            int dataParse = 0;

            if (Data.ContainsKey(key))
            {
                object data = Data[key];

                if (data.GetType() == typeof(string))
                {
                    if (Int32.TryParse((string)data, out dataParse))
                    {
                        dataInteger = dataParse;
                        result = true;
                    }
                }
                else
                {
                    // A long outside Int32 range, such as 3000000000, or a double such as 1.5
                    // formats to text that Int32.TryParse rejects, so the method returns false.
                    if (Int32.TryParse(data.ToString(), out dataParse))
                    {
                        dataInteger = dataParse;
                        result = true;
                    }
                }
            }

            return result;
        }
        public bool String(string key, ref string dataString)
        {
            bool result = false;

            if (Data.ContainsKey(key))
            {
                var data = Data[key];

                if (data.GetType() == typeof(string))
                {
                    dataString = (string)data;
                    result = true;
                }
            }

            return result;
        }
        public bool Array(string key, ref List<object> dataArray)
        {
            bool result = false;

            if (Data.ContainsKey(key))
            {
                var data = Data[key];

                if (data.GetType() == typeof(List<object>))
                {
                    dataArray = (List<object>)data;
                    result = true;
                }
            }

            return result;
        }
        public bool ArrayJsonData(string key, ref List<JsonData> dataArray)
        {
            bool result = false;

            if (Data.ContainsKey(key))
            {
                var data = Data[key];

                if (data.GetType() == typeof(List<object>))
                {
                    // Each element is cast to JsonData, so an array holding any primitive throws
                    // InvalidCastException instead of returning false.
                    dataArray = ((List<object>)data).ConvertAll(x => (JsonData)x);
                    result = true;
                }
            }

            return result;
        }
    }
}
