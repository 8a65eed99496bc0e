/*
 * Wraps LitJson's JsonMapper so that parse and serialize failures are logged with Debug.Log and
 * returned as default values instead of being thrown.
 */
using System;
using Jolly.LitJson;
using LitJson;

namespace LanvaTec
{
    /// <summary>
    /// Json解析类
    /// </summary>
    public class JsonParser
    {
        /// <summary>
        /// 字符串转对象
        /// </summary>
        /// <typeparam name="T">对象类型（类）</typeparam>
        /// <param name="json">json字符串</param>
        /// <returns>根据对象类型型参数获取json转化得到的对象</returns>
        public static T ToObject<T>(string json)
        {
            // Null or empty input skips parsing and gives default(T), which is null for classes
            // and 0 for numbers.
            if (string.IsNullOrEmpty(json)) return default(T);
            try
            {
                return JsonMapper.ToObject<T>(json);
            }
            catch (Exception o)
            {
                UnityEngine.Debug.Log(o.Message);
                return default(T);
            }
        }

        public static string ToJson(object obj)
        {
            try
            {
                return JsonMapper.ToJson(obj);
            }
            catch (Exception o)
            {
                UnityEngine.Debug.Log(o.Message);
                // A failure yields an empty string, which is not valid JSON.
                return "";
            }
        }

        public static JsonData ToObject(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                return JsonMapper.ToObject(json);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.Message);
            }
            // This line is reached only after an exception, so callers get the same null here as
            // for empty input.
            return null;
        }
    }
}
