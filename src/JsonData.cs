/*
 * Adds to JsonData a generic GetValue that picks one of the typed getters by comparing T with a
 * fixed set of types and returns that getter's success flag.
 */
using System.Collections.Generic;
namespace ElreTor
{
    public partial class JsonData
    {
        /// <summary>
        /// Reads the value under key through the typed getter that matches T (string, int, double,
        /// List&lt;object&gt;, List&lt;JsonData&gt; or JsonData); value is set only on success, and any
        /// other T returns false.
        /// </summary>
        public bool GetValue<T>(string key, ref T value)
        {
            bool result = false;
            // Held as object because each branch produces a different type; int and double are
            // boxed here and unboxed by the cast below.
            object data = null;

            // Comparisons are exact, so a T of long, int? or a subclass of JsonData matches no
            // branch and result stays false.
            if (typeof(T) == typeof(string))
            {
                string dataString = null;
                result = String(key, ref dataString);
                data = dataString;
            }
            else if (typeof(T) == typeof(int))
            {
                int dataInteger = 0;
                result = Integer(key, ref dataInteger);
                data = dataInteger;
            }
            else if (typeof(T) == typeof(double))
            {
                double dataDouble = 0.0;
                result = Double(key, ref dataDouble);
                data = dataDouble;
            }
            else if (typeof(T) == typeof(List<object>))
            {
                List<object> dataArray = null;
                result = Array(key, ref dataArray);
                data = dataArray;
            }
            else if (typeof(T) == typeof(List<JsonData>))
            {
                List<JsonData> dataArray = null;
                result = ArrayJsonData(key, ref dataArray);
                data = dataArray;
            }
            else if (typeof(T) == typeof(JsonData))
            {
                JsonData dataJson = null;
                result = Child(key, ref dataJson);
                data = dataJson;
            }

            // On failure value keeps whatever the caller put in it, so a caller can pass a default
            // and check the returned flag.
            if (result)
            {
                value = (T)data;
            }

            return result;
        }
    }
}
