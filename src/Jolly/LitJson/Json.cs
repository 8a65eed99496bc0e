using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using LitJson;


#region CountryDefine

namespace Jolly.LitJson
{
    // Exception

    /// <summary>
    /// The exception that is thrown when there is an error with the JSON data.
    /// </summary>
    public class JsonException : System.Exception
    {
        /// <summary>
        /// Raised for errors in JSON data, optionally wrapping the error that caused it.
        /// </summary>
        public JsonException() : base() { }

        public JsonException(string message) : base(message) { }

        public JsonException(
            string message, System.Exception innerException) :
            base(message, innerException) { }
    }

    // Enumeration

    /// <summary>
    /// Enumerates the different types of tokens that are read
    /// by the JsonReader class.
    /// </summary>
    public enum JsonToken
    {
        /// <summary>
        /// None comes first, so default(JsonToken) is None.
        /// </summary>
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }

    /// <summary>
    /// Enumerates the different types of JSON data that can be handled
    /// by the JsonReader and JsonWriter classes.
    /// </summary>
    public enum JsonType
    {
        /// <summary>
        /// None is the default and marks a node that has no type yet.
        /// </summary>
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    // Interfaces

    /// <summary>
    /// Provide a wrapper for the different types of data that are used in 
    /// the LitJson namespace (JSON array, JSON object, int, long, double,
    /// string and boolean).
    /// </summary>
    public interface IJsonWrapper : IList, IOrderedDictionary
    {
        /// <summary>
        /// One type serves every JSON kind: it is both an IList and an IOrderedDictionary, so a
        /// node can be read by index or by key, and the Is flags say which kind it holds.
        /// </summary>
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();

        void SetBoolean(bool val);
        void SetDouble(double val);
        void SetInt(int val);
        /// <summary>
        /// Changes which kind the node holds; the Get and Set calls then act on that kind.
        /// </summary>
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);

        string ToJson();
        void ToJson(JsonWriter writer);
    }

    // Delegates

    /// <summary>
    /// A delegate that takes a JsonWriter instance as parameter
    /// </summary>
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
    /// <summary>
    /// These non-generic counterparts take object, so delegates for different types can be kept in
    /// one collection.
    /// </summary>
    delegate void ExporterFunc(object obj, JsonWriter writer);

    /// <summary>
    /// A delegate that transforms a JsonReader instance into a TValue
    /// </summary>
    public delegate TValue ImporterFunc<TJson,TValue>(TJson input);
    /// <summary>
    /// Untyped counterpart of ImporterFunc for the same reason.
    /// </summary>
    delegate object ImporterFunc(object input);

    /// <summary>
    /// A factory method to create a IJsonWrapper object
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();

    // Structures

    internal struct PropertyMetadata
    {
        /// <summary>
        /// IsField says whether Info is a field or a property; Type is that member's type.
        /// </summary>
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}
#endregion

#region Lexer

namespace Jolly.LitJson
{
    internal enum Condition
    {
        /// <summary>
        /// Which part of the JSON structure a value is read in.
        /// </summary>
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
#endregion

#region Parser
namespace Jolly.LitJson
{
    internal enum ParserToken
    {
        // Lexer tokens (see section A.1.1. of the manual)
        None       = System.Char.MaxValue + 1,
        /// <summary>
        /// None is Char.MaxValue + 1 = 65536, so every token lies above any char value (0 to 65535)
        /// and single characters can stand for themselves; Number is 65537.
        /// </summary>
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,

        // Single char tokens (see sections A.1.2. and A.1.3.; these
        // tokens also hold for the Lexer)
        Text,
        /// <summary>
        /// Values keep counting on from Text, which is 65543.
        /// </summary>
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        // Epsilon token (see section A.1.4.)
        End,
        /// <summary>
        /// End and Epsilon come last and sit above every grammar token.
        /// </summary>
        Epsilon
    }
}
#endregion
