/*
 * Wraps Newtonsoft.Json conversion so that a failure is logged with the input and the exception
 * type and then becomes a default result instead of propagating. Both methods run synchronously
 * despite their names.
 */
using Evtavo.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Evtavo.Helpers;

public static class Json
{
    public static T? ToObjectAsync<T>(string? value)
    {
        try
        {
            var deserializedObject = JsonConvert.DeserializeObject<T>(value);
            return deserializedObject != null ? deserializedObject : default;
        }
        catch (Exception e)
        {
            // A null value also lands here, because DeserializeObject rejects a null string with
            // an exception.
            LogService.Log($"JSON反序列化失败: {value}, 类型: {typeof(T)}, 错误: {e.GetType().Name}: {e.Message}",
                "JSON解析错误");
            return default;
        }
    }

    public static string StringifyAsync(object? value)
    {
        try
        {
            return JsonConvert.SerializeObject(value);
        }
        catch (Exception e)
        {
            LogService.Log($"对象序列化JSON失败: {value}, 错误: {e.GetType().Name}: {e.Message}",
                "JSON序列化错误");
        }
        // Reached only when serialization threw.
        return string.Empty;
    }
}
