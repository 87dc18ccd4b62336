/*
 * Turns a call to a method marked with NetworkFunctionAttribute into a base64 string, and turns
 * such a string back into a call. EncodeAndTransmit first sizes the function name and each
 * argument, then writes them in order into a single buffer. DecodeAndDispatch reads the name back,
 * looks up the matching MethodInfo, reads one value for each declared parameter in order, and
 * invokes the method on the target object. Only int, uint, string and bool are supported. A string
 * is written as a 4-byte length followed by its UTF-8 bytes, and numbers use BitConverter's byte
 * order. The encoding carries no type tags, so the sender's arguments must match the receiver's
 * parameter list in both order and type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A marker with no data: a method is registered only if this attribute is present on it.
/// </summary>
[AttributeUsage(
   AttributeTargets.Method,
    AllowMultiple = true,
    Inherited = false)]
public class NetworkFunctionAttribute : Attribute
{

}

public class NetworkFunctionManager
{
    /// <summary>
    /// Keyed by method name alone, so two marked overloads with the same name make Dictionary.Add
    /// throw an ArgumentException in the constructor.
    /// </summary>
    private Dictionary<string, MethodInfo> networkFunctionsMap = new Dictionary<string, MethodInfo>();

    /// <summary>
    /// The object that marked instance methods are invoked on; MethodInfo.Invoke ignores it for
    /// static methods.
    /// </summary>
    object targetObject;

    /// <summary>
    /// provide the type objects to check for attributes, and an object to invoke on,
    /// if null will invoke on the NetworkFunctionManager object (so make sure there is
    /// a local function if ths is the case)
    /// </summary>
    public NetworkFunctionManager(Type toParse, System.Object objectToInvokeOn)
    {
        // Includes private and static methods, so marked methods of any visibility are registered.
        MethodInfo[] methods = toParse.GetMethods(BindingFlags.NonPublic
            | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);

        for (int i = 0; i < methods.Length; ++i)
        {
            // Passing false looks only at attributes declared on the method itself.
            object[] attributes = methods[i].GetCustomAttributes(
                typeof(NetworkFunctionAttribute), false);

            if (attributes != null &&
                attributes.Length > 0)
            {
                networkFunctionsMap.Add(methods[i].Name, methods[i]);
            }
        }


        if (objectToInvokeOn == null)
        {
            // Falling back to this manager is what lets TestForNetworkFunction be dispatched when
            // toParse is typeof(NetworkFunctionManager).
            targetObject = this;
        }
        else
        {
            targetObject = objectToInvokeOn;
        }

    }

    /// <summary>
    /// For example, the call ("TestForNetworkFunction", "hi", 2) logs "hi" twice.
    /// </summary>
    [NetworkFunction]
    private void TestForNetworkFunction(string stringToPrint, int timesToPrint)
    {
        for (int i = 0; i < timesToPrint;  ++i)
        {
            Debug.Log(stringToPrint);
        }
    }

    private static bool HasBytes(byte[] message, int index, int count)
    {
        // The subtraction avoids the overflow that index + count could cause. For example, with
        // length 10, index 8 and count 4, 10 - 8 = 2 < 4, so the read is refused. A negative
        // length read from a corrupt string prefix is also rejected.
        if (index < 0 || count < 0 || index > message.Length || message.Length - index < count)
        {
            Debug.LogErrorFormat("Message too short to extract {0} bytes at offset {1}", count, index);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lets DecodeAndDispatch tell a failed read from an unsupported type, since both return null
    /// from ExtractArgument.
    /// </summary>
    private static bool IsSupportedType(Type type)
    {
        return type == typeof(int) || type == typeof(uint) || type == typeof(string) || type == typeof(bool);
    }

    /// <summary>
    /// Reads one value at index and advances index past it. On a short buffer it returns null, and
    /// index may already be past a string's length prefix.
    /// </summary>
    object ExtractArgument(Type type, byte[] message, ref int index)
    {
        object toReturn = null;

        if (type == typeof(int))
        {
            if (!HasBytes(message, index, sizeof(Int32)))
            {
                return null;
            }
            toReturn = BitConverter.ToInt32(message, index);
            index += sizeof(Int32);
        }
        else if (type == typeof(uint))
        {
            if (!HasBytes(message, index, sizeof(UInt32)))
            {
                return null;
            }
            toReturn = BitConverter.ToUInt32(message, index);
            index += sizeof(UInt32);
        }
        else if (type == typeof(string))
        {
            if (!HasBytes(message, index, sizeof(Int32)))
            {
                return null;
            }
            Int32 stringSize = BitConverter.ToInt32(message, index);
            index += sizeof(Int32);
            if (!HasBytes(message, index, stringSize))
            {
                return null;
            }
            toReturn = System.Text.Encoding.UTF8.GetString(message, index, stringSize);
            index += stringSize;
        }
        else if (type == typeof(bool))
        {
            // sizeof(bool) is 1 in C#, which matches the single byte that BitConverter writes for
            // a bool.
            if (!HasBytes(message, index, sizeof(bool)))
            {
                return null;
            }
            toReturn = BitConverter.ToBoolean(message, index);
            index += sizeof(bool);
        }
        else
        {
            Debug.LogErrorFormat("Attempted to extract argument of type {0} which is not supported", type.Name);
        }

        return toReturn;
    }

    /// <summary>
    /// Reads only the leading name and returns null if the buffer is too short; invalid base64
    /// makes Convert.FromBase64String throw a FormatException.
    /// </summary>
    public string GetFuncName(string base64Encoded)
    {
        byte[] encoded = Convert.FromBase64String(base64Encoded);

        int index = 0;
        string functionName = (string)ExtractArgument(typeof(string), encoded, ref index);

        return functionName;
    }


    public void DecodeAndDispatch(string base64Encoded)
    {
        byte[] encoded = Convert.FromBase64String(base64Encoded);

        int index = 0;
        string functionName = (string)ExtractArgument(typeof(string), encoded, ref index);

        MethodInfo toInvoke;
        if (functionName == null || !networkFunctionsMap.TryGetValue(functionName, out toInvoke))
        {
            Debug.LogErrorFormat("Received call to unknown network function {0}", functionName);
            return;
        }
        var parameters = toInvoke.GetParameters();
        object[] toPassIn = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; ++i)
        {
            toPassIn[i] = ExtractArgument(parameters[i].ParameterType, encoded, ref index);
            // A parameter of an unsupported type receives null and dispatch carries on; only a
            // failed read of a supported type aborts. Any bytes left over after the last parameter
            // are ignored.
            if (toPassIn[i] == null && IsSupportedType(parameters[i].ParameterType))
            {
                Debug.LogErrorFormat("Could not read argument {0} for network function {1}", i, functionName);
                return;
            }
        }

        // Any exception thrown by the target method comes back wrapped in a
        // TargetInvocationException.
        toInvoke.Invoke(targetObject, toPassIn);
    }

    /// <summary>
    /// Must give exactly the number of bytes that EncodeParam writes, since the buffer is allocated
    /// from these sizes; an unsupported type counts as 0.
    /// </summary>
    Int32 GetSizeForParameter(System.Object param)
    {
        Type paramType = param.GetType();

        if (paramType == typeof(int))
        {
            return sizeof(Int32);
        }
        else if (paramType == typeof(uint))
        {
            return sizeof(UInt32);
        }
        else if (paramType == typeof(string))
        {
            // For example, "hi" takes 4 + 2 = 6 bytes.
            Int32 toReturn = sizeof(Int32);
            toReturn += System.Text.Encoding.UTF8.GetBytes((string)param).Length;
            return toReturn;
        }
        else if (paramType == typeof(bool))
        {
            return sizeof(bool);
        }
        else
        {
            Debug.LogErrorFormat("Attempted to GetSize for argument of type {0} which is not supported", paramType.Name);
        }

        return 0;
    }

    /// <summary>
    /// Writes at index and advances it; the buffer must already have room, as EncodeAndTransmit
    /// sizes it.
    /// </summary>
    void EncodeParam(System.Object param, byte[] into, ref Int32 index)
    {
        Type paramType = param.GetType();

        if (paramType == typeof(int))
        {
            Int32 toSerialize = (Int32)param;

            byte[] intSerialized = BitConverter.GetBytes(toSerialize);
            intSerialized.CopyTo(into, index);
            index += sizeof(Int32);
        }
        else if (paramType == typeof(uint))
        {
            UInt32 toSerialize = (UInt32)param;

            byte[] uintSerialized = BitConverter.GetBytes(toSerialize);
            uintSerialized.CopyTo(into, index);
            index += sizeof(UInt32);
        }
        else if (paramType == typeof(string))
        {
            string toSerialize = (string)param;
            byte[] serialized = System.Text.Encoding.UTF8.GetBytes(toSerialize);

            Int32 stringSize = serialized.Length;
            byte[] stringSizeSerialized = BitConverter.GetBytes(stringSize);
            stringSizeSerialized.CopyTo(into, index);
            index += sizeof(Int32);
            serialized.CopyTo(into, index);
            index += stringSize;
        }
        else if (paramType == typeof(bool))
        {
            bool toSerialize = (bool)param;
            byte[] serialized = BitConverter.GetBytes(toSerialize);

            serialized.CopyTo(into, index);
            index += serialized.Length;
        }
        else
        {
            Debug.LogErrorFormat("Attempted to EncodeParam for argument of type {0} which is not supported", paramType.Name);
        }
    }

    /// <summary>
    /// Arguments must follow the target's parameter order. For example, ("TestForNetworkFunction",
    /// "hi", 2) takes 4 + 22 for the name, 6 for "hi" and 4 for the int, which is 36 bytes or 48
    /// base64 characters.
    /// </summary>
    public string EncodeAndTransmit(string function, params System.Object[] args)
    {
        Int32 totalSize = GetSizeForParameter(function);
        for (int i = 0; i < args.Length; ++i)
        {
            totalSize += GetSizeForParameter(args[i]);
        }

        byte[] serialized = new byte[totalSize];

        Int32 current = 0;
        EncodeParam(function, serialized, ref current);

        for (int i = 0; i < args.Length; ++i)
        {
            EncodeParam(args[i], serialized, ref current);
        }

        string serializedString = System.Convert.ToBase64String(serialized);

        return serializedString;
    }
}
