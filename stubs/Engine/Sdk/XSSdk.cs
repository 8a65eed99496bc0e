// Stand-in for the phone SDK's Java class com.xstone.android.xsbusi.XSSdk (analytics events, server clock, WeChat
// user info), plus the phone's way of answering later: a message to the game's "XSSdkCallback" object.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.xstone.android.xsbusi
{
    public static class XSSdk
    {
        // Analytics events also reach the business server (it counts targets reached and watermelons from them).
        public static void onEvent(string eventName) { XSBusiSdk.OnTrace(eventName, null); }
        public static void onEvent(string eventName, string jsonData) { XSBusiSdk.OnTrace(eventName, jsonData); }

        /// <summary>Server time, milliseconds since 1970 (UTC).</summary>
        public static long getCurrentTime() { return Phone.NowMs; }

        public static string getUserInfo()
        {
            return XSBusiSdk.WXBound ? Phone.Obj("userId", "10001", "wx_uname", "微信用户", "wx_uavatar", "").ToJson() : "";
        }
    }

    internal static class Phone
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        internal static long NowMs { get { return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds; } }

        /// <summary>Answers on a later frame, as the phone does: {"action":..., "jsonData":...} to XSSdkCallback.callback.</summary>
        internal static void Send(string action, JsonData data)
        {
            var msg = new JsonData();
            msg["action"] = action;
            if (data != null) msg["jsonData"] = data;
            string json = msg.ToJson();
            EngineLoop.NextFrame(() =>
            {
                var target = GameObject.Find("XSSdkCallback");
                if (target == null) Debug.LogWarning("[phone] no XSSdkCallback object, dropped: " + json);
                else target.SendMessage("callback", json);
            });
        }

        /// <summary>A JSON object from key/value pairs (values: JsonData, string, int, long, float, double, bool, null).</summary>
        internal static JsonData Obj(params object[] kv)
        {
            var o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (int i = 0; i < kv.Length; i += 2)
            {
                object v = kv[i + 1];
                o[(string)kv[i]] = v == null || v is JsonData ? (JsonData)v : new JsonData(v is float ? (double)(float)v : v);
            }
            return o;
        }

        internal static JsonData Arr(IEnumerable<JsonData> items)
        {
            var a = new JsonData();
            a.SetJsonType(JsonType.Array);
            foreach (var item in items) a.Add(item);
            return a;
        }
    }
}
