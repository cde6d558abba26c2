/*
 * Static helpers for Unity code, with no shared state. They cover finding child objects and
 * getting or adding components, wiring UI event listeners, converting colours to and from hex and
 * rich-text tags, formatting durations, dates, counts and byte sizes, trimming and splitting
 * strings, MD5 hashing, binary and protobuf serialization, parsing vectors, comparing version
 * strings, and a little power and bit arithmetic. The listener helpers go through
 * GetComponentEnsured, so the Button, Toggle, InputField, ScrollRect or EventTrigger they need is
 * added if it is absent. TrimEnd backs TrimExtension, ToString and GetPkgVersion, and
 * FormatNumberHelp backs the three number formatters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using ProtoBuf;


public class MyUtil
{
    // 查找子节点
    public static GameObject FindChild(GameObject parent, string name)
    {
        GameObject res = null;
        // GetComponentsInChildren includes the parent itself and, by default, skips inactive
        // objects, so an inactive child is never found and a parent with the same name wins. The
        // first match in traversal order is returned, or null when none matches.
        Transform[] trans = parent.GetComponentsInChildren<Transform>();
        for ( int i=0; i<trans.Length; ++i ) {
            if (trans[i].gameObject.name == name) {
                res = trans[i].gameObject;
                break;
            }
        }
        return res;
    }


    //------------------------------------ GameObject
    // 获取组件,若不存在,则添加它
    public static Component GetComponentEnsured(GameObject go, Type type)
    {
        var component = go.GetComponent(type);
        if (component == null)
            component = go.AddComponent(type);
        return component;
    }

    // 获取组件,若不存在,则添加它
    public static T GetComponentEnsured<T>(GameObject go) where T : Component
    {
        return GetComponentEnsured(go, typeof(T)) as T;
    }

    // 设置GameObject对应的Behaviour的状态
    public static void SetBehaviourEnabled(GameObject go, Type type, bool enabled)
    {
        // The cast yields null for components that are not Behaviours, such as Transform, and for
        // a missing component, so the call then does nothing.
        var behaviour = go.GetComponent(type) as Behaviour;
        if (behaviour != null)
            behaviour.enabled = enabled;
    }

    // 设置GameObject对应的Behaviour的状态
    public static void SetBehaviourEnabled<T>(GameObject go, bool enabled) where T : Component
    {
        SetBehaviourEnabled(go, typeof(T), enabled);
    }

    public static void SetParent(Transform transform, Transform parent)
    {
        // Parenting keeps the world position, so the three local values are reset afterwards to
        // put the child at the parent's origin with unit scale and no rotation.
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    // 添加点击事件监听函数
    public static void AddOnClickTrigger(GameObject go, Action action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // The action is wrapped in an anonymous delegate, so a later RemoveListener with the same
        // action will not match it.
        entry.callback.AddListener(delegate{action();});
        // Each call appends another entry, so calling twice makes the action fire twice per click.
        GetComponentEnsured<EventTrigger>(go).triggers.Add(entry);
    }

    // 添加事件监听函数
    public static EventTrigger.Entry AddEventTrigger(GameObject go,  EventTriggerType triggerType, Action<BaseEventData> action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = triggerType;
        entry.callback.AddListener(delegate(BaseEventData data){action(data);});
        GetComponentEnsured<EventTrigger>(go).triggers.Add(entry);
        // The entry is returned so the caller can later remove it from the trigger list.
        return entry;
    }

    // 添加点击监听函数
    public static void AddOnClickListener(GameObject go, Action action)
    {
        GetComponentEnsured<Button>(go).onClick.AddListener(delegate{action();});
    }
    
    public static void AddOnPointClickListener(GameObject go, Action<PointerEventData> action)
    {
        GetComponentEnsured<PointButton>(go).onClick.AddListener(delegate(PointerEventData eventData){action(eventData);});
    }

    // 设置点击监听函数
    public static  void SetOnClickListener(GameObject go, Action action)
    {
        Button.ButtonClickedEvent newEvent = new Button.ButtonClickedEvent();
        newEvent.AddListener(delegate{ action(); });
        // Assigning a new event replaces the old one, dropping every earlier listener, including
        // ones set in the inspector; AddOnClickListener keeps them.
        GetComponentEnsured<Button>(go).onClick = newEvent;
    }

    // 添加状态监听函数
    public static void AddOnValueChanged(GameObject go, Action<bool> action)
    {
        GetComponentEnsured<Toggle>(go).onValueChanged.AddListener(delegate(bool b){ action(b); });
    }

    // 设置状态监听函数
    public static void SetOnValueChanged(GameObject go, Action<bool> action)
    {
        Toggle.ToggleEvent newEvent = new Toggle.ToggleEvent();
        newEvent.AddListener(delegate(bool b){ action(b); });
        GetComponentEnsured<Toggle>(go).onValueChanged = newEvent; 
    }

    // 添加状态监听函数
    public static void AddOnInPutValueChanged(GameObject go, Action<string> action)
    {
        GetComponentEnsured<InputField>(go).onValueChanged.AddListener(delegate(string b){ action(b); });
    }

    // 添加状态监听函数
    public static void AddOnInPutEndChanged(GameObject go, Action<string> action)
    {
        GetComponentEnsured<InputField>(go).onEndEdit.AddListener(delegate(string b){ action(b); });
    }

    // scroll监听函数
    public static void AddScrollOnValueChanged(GameObject go, Action<Vector2> action)
    {
        GetComponentEnsured<ScrollRect>(go).onValueChanged.AddListener(delegate(Vector2 b){ action(b); });
    }

    // 添加下拉列表项
    public static void AddOptions(GameObject target, string[] vals)
    {
        // Dropdown.AddOptions takes a List, and the new options are appended after any existing
        // ones.
        var datas = new List<string>();
        for ( int i=0; i<vals.Length; ++i ) {
            datas.Add(vals[i]);
        }
        // Unlike the listener helpers, this does not add the component, so a missing Dropdown
        // throws here.
        target.GetComponent<Dropdown>().AddOptions(datas);
    }

    // 设置所有子节点的颜色
    public static void SetChildrenColor(Transform transform, Color color)
    {
        // Includes the transform's own Graphic and skips inactive children.
        var graphics = transform.GetComponentsInChildren<Graphic>();
        foreach (var graphic in graphics)
            graphic.color = color;
    }

    // 设置所有子节点的Layer
    public static void SetChildrenLayer(Transform transform, int layer)
    {
        var transforms = transform.GetComponentsInChildren<Transform>();
        foreach (var trans in transforms)
            trans.gameObject.layer = layer;
    }


    //------------------------------------ Text
    // 颜色转换为Hex
    public static string ColorToHex(Color color)
    {
        // The fractional part is cut, not rounded, then padded to two digits: g=0.05 gives 12,
        // which becomes "0C". Alpha is left out, so the result has six digits.
        var hex = string.Format("{0:X000}", (int)(color.r * 255)).PadLeft(2, '0');
        hex += string.Format("{0:X000}", (int)(color.g * 255)).PadLeft(2, '0');
        hex += string.Format("{0:X000}", (int)(color.b * 255)).PadLeft(2, '0');

        return hex;
    }

    // Hex转颜色
    public static Color HexToColor(string hex)
    {
        // Short input is filled with zeros up to six digits and alpha defaults to FF, so "F8"
        // becomes "F80000FF". A leading '#' is not stripped, so the string must be bare hex.
        hex = hex.PadRight(6, '0').PadRight(8, 'F');

        var c = new float[4];
        for (int i = 0; i < c.Length; i++)
            c[i] = Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255.0f;

        return new Color(c[0], c[1], c[2], c[3]);
    }

    public static string ToColorText(string text, Color color)
    {
        return "<color=#" + ColorToHex(color) + ">" + text + "</color>";
    }

    public static string FormatTime(long second, string format) // 将秒转化为时、分、秒b并于arg里的格式(hh:mm:ss)拼接起来
    {
        // C的时间戳是以1秒为单位，C#的是以100ns为单位
        second = second >= 0 ? second : 0;
        // "dd" is replaced by the day count before formatting, because DateTime's own "dd" is the
        // day of the month. Only the remainder under one day goes into the DateTime, so a format
        // without "dd" drops whole days.
        format = format.Replace("dd", (second / 86400) + "");
        // Example: 90061 seconds gives 1 day and 3661 seconds, so "dd'd' HH:mm:ss" becomes "1d
        // 01:01:01".
        DateTime time = new DateTime((second % 86400) * TimeSpan.TicksPerSecond);

        return time.ToString(format); //返回的时间字符串
    }


    public static string FormatTime(long second) // 将秒转化为时、分、秒b并于arg里的格式(hh:mm:ss)拼接起来
    {
        second = second >= 0 ? second : 0;
        string str = FormatTime(second, "dd'd' HH:mm:ss");
        // Durations under a day lose the zero-day prefix, so 59 becomes "00:00:59".
        if (str.StartsWith("0d "))
            str = str.Substring(3);
        return str;
    }

    public static string FormatDate(long second, string format)
    {
        var dtOld = new DateTime(1970, 1, 1);
        // ToFileTimeUtc of 1970-01-01 is its tick count from 1601, so this builds a date counted
        // from year 1 that AddYears then shifts to count from 1601. Because 1600 is four 400-year
        // Gregorian cycles, leap days line up, and 0 seconds gives 1970-01-01 00:00:00 with no
        // time-zone shift.
        var dtNew = new DateTime(second * TimeSpan.TicksPerSecond + dtOld.ToFileTimeUtc());
        var dt = dtNew.AddYears(1600);
        return dt.ToString(format);
    }

    // 格式化数字类型：
    // 1-1000,不用转换
    // 1001-10000,单位K，
    // 10001-1000,000,单位K
    // 1000,001-1000,0000，单位M
    // 大于10M,单位M
    private static string FormatNumberHelp(long size, int range, int maxVal, int digits = 0) // 格式化文件大小
    {
        string[] units = { "" , "K" , "M", "G", "T"};
        var sign = size < 0 ? -1 : 1;
        // Math.Abs throws OverflowException for long.MinValue.
        double val = Math.Abs(size);
        var i = 0;
        // Divides by range while the value is at least maxVal, stopping at "T". FormatNumber
        // leaves everything below 10000 unscaled.
        for (; val >= maxVal && i < units.Length-1; val /= range, i++) ;

        // Subtracting just under half a unit of the last kept digit makes Math.Round round down.
        // With digits 0, 15500 gives 15.5, which becomes 15.0000001 and so "15K". With digits 1
        // the correction is 0.04999999, giving "15.5K". Math.Max keeps the result from going below
        // zero, and the sign is put back afterwards.
        double correction = 0.4999999 * Math.Pow(10, -digits);
        return (Math.Max(0, Math.Round(val - correction, digits)) * sign) + units[i];
    }

    // 将10转为exp的次方
    public static string FormatNumberForExp(long size, int exp, int digits = 0)
    {
        // maxVal is 10^(exp-1): exp 4 scales from 1000 up, so 1500 gives "1K", and exp 5 matches
        // FormatNumber.
        return FormatNumberHelp(size, 1000, (int)Math.Pow(10, exp-1), digits);
    }

    public static string FormatNumber(long size, int digits = 0)
    {
        return FormatNumberHelp(size, 1000, 10000, digits);
    }

    // 格式化文件大小
    public static string FormatSize(long size, int digits = 0)
    {
        // Base and threshold are both 1024: 1536 gives "1KB" with digits 0, and 500 gives "500B".
        return FormatNumberHelp(size, 1024, 1024, digits) + "B";
    }


    public static string TrimStart(string source, string trimStr)
    {
        int index = source.IndexOf(trimStr);
        // Only a match at the very start is removed, and only once.
        if (index == 0)
        {
            source = source.Substring(trimStr.Length);
        }
        return source;
    }

    public static string TrimEnd(string source, string trimStr)
    {
        // lastIndex is where trimStr must start if source ends with it. For example "a.txt" with
        // ".txt" gives 1, so the result is "a".
        int lastIndex = Mathf.Abs(source.Length - trimStr.Length);
        int index = source.LastIndexOf(trimStr);
        if (index == lastIndex)
        {
            source = source.Substring(0, lastIndex);
        }
        return source;
    }

    // 截取扩展名
    public static string TrimExtension(string fileName)
    {
        return TrimEnd(fileName, MyFile.GetFileExtension(fileName));
    }

    public static string[] Split(string param, string separator)
    {
        // StringSplitOptions.None keeps empty pieces, such as those between two adjacent
        // separators.
        return param.Split(new string[] { separator }, StringSplitOptions.None);
    }

    // 解析键值对
    public static Dictionary<string, string> ParseKeyAndValue(string content, string joint, string separator = "\n")
    {
        var result = new Dictionary<string, string>();
        var lines = Split(content, separator); // 分行
        foreach (var line in lines)
        {
            // The split stops at two pieces, so values may contain the joint: "a = b=c" gives key
            // "a" and value "b=c". Lines without the joint are skipped, a later duplicate key
            // overwrites an earlier one, and Trim also strips a trailing '\r'.
            var values = line.Split(new string[] { joint }, 2, StringSplitOptions.None);
            if (values.Length == 2)
                result[values[0].Trim()] = values[1].Trim();
        }
        return result; 
    }

    // 计算MD5
    public static string ComputeMD5(byte[] bytes)
    {
        string result = string.Empty;
        // Null input gives an empty string. Otherwise the result is 32 hex characters with the
        // dashes removed.
        if (bytes != null)
        {
            var md5 = new MD5CryptoServiceProvider();
            var buffer = md5.ComputeHash(bytes);
            result = BitConverter.ToString(buffer);
            result = result.Replace("-", string.Empty).ToUpper();
        }
        return result;
    }

    // 序列化
    public static byte[] Serialize(object obj)
    {
        byte[] buffer;
        using (var stream = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            // BinaryFormatter needs every type in the object graph to be marked [Serializable].
            formatter.Serialize(stream, obj);
            buffer = stream.ToArray();
        }
        return buffer;
    }

    // 反序列化
    public static object Deserialize(byte[] data)
    {
        using (var stream = new MemoryStream(data))
        {
            var formatter = new BinaryFormatter();
            return formatter.Deserialize(stream);
        }
    }

    public static byte[] ProtoBufSerialize(object obj)
    {
        byte[] buffer;
        using (var stream = new MemoryStream())
        {
            Serializer.Serialize(stream, obj);
            buffer = stream.ToArray();
        }
        return buffer;
    }

    public static T ProtoBufDeserialize<T>(byte[] data)
    {
        T result;
        using (var ms = new MemoryStream(data))
        {
            result = (T)Serializer.Deserialize(typeof(T), ms);
        }
        return result;
    }

    public static object ProtoBufDeserialize(byte[] data, string type)
    {
        object result;
        using (var ms = new MemoryStream(data))
        {
            // Type.GetType returns null for a name it cannot resolve. Types outside the calling
            // assembly and mscorlib need an assembly-qualified name.
            result = Serializer.Deserialize(Type.GetType(type), ms);
        }
        return result;
    }

    // 将byte[]转换为字符串
    public static string BytesToString(byte[] bytes)
    {
        char[] chars = new char[bytes.Length];
        for (int i=0;i<bytes.Length;i++) {
            // Each byte becomes the char with the same code. StringToBytes reverses this but keeps
            // only the low byte, so only chars up to 255 round-trip.
            chars[i] = (char)bytes[i];
        }
        return new string(chars);
    }

    // 将字符串转换为byte[]
    public static byte[] StringToBytes(string s)
    {
        var bytes = new byte[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            bytes[i] = (byte)s[i];
        }
        return bytes;
    }

    // 打印数组
    public static string ToString<T>(T[] array)
    {
        string joint = ", ";
        string text = "[";
        for (int i = 0; i < array.Length; i++)
        {
            text += array[i] + joint;
        }
        // The trailing joint is cut once: [1,2] builds "[1, 2, " and ends as "[1, 2]". An empty
        // array gives "[]".
        text = TrimEnd(text, joint) + "]";
        return text;
    }

    public static string ToString(object[] array)
    {
        return ToString<object>(array);
    }


    /// <summary>  
    /// 将字符串解析成Vector2  
    /// </summary>  
    /// <param name="s">源字符串(x|y)</param>  
    /// <returns>Vector2</returns>  
    public static Vector2 ParseVector2(string s)
    {
        const string fpRegex = @"^\((.*)\)$"; // 对带有括号的浮点数字符串做正则表达式匹配  
        // Whitespace is removed first, so "(1.5 | 2)" parses as (1.5, 2). Without the surrounding
        // parentheses the match fails, the group is empty, and the result is all zeros.
        Match m = Regex.Match(Regex.Replace(s, @"\s", ""), fpRegex); // 去除s中的空格，并对其依fpRegex表达式做匹配  
        string vec = m.Groups[1].Value; // 解析出Vector2的成分  
        var parts = vec.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        var vals = new float[3];
        // Missing parts stay zero and parts beyond the third are ignored. float.Parse uses the
        // current culture.
        for (int i = 0; i < Mathf.Min(parts.Length, vals.Length); i++)
        {
            vals[i] = float.Parse(parts[i]);
        }
        return new Vector2(vals[0], vals[1]);
    }

    /// <summary>  
    /// 将字符串解析成Vector3  
    /// </summary>  
    /// <param name="s">源字符串(x|y|z)</param>  
    /// <returns>Vector3</returns>  
    public static Vector3 ParseVector3(string s)
    {
        const string fpRegex = @"^\((.*)\)$"; // 对带有括号的浮点数字符串做正则表达式匹配  
        Match m = Regex.Match(Regex.Replace(s, @"\s", ""), fpRegex); // 去除s中的空格，并对其依fpRegex表达式做匹配  
        string vec = m.Groups[1].Value; // 解析出Vector3的成分  
        var parts = vec.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        var vals = new float[3];
        for (int i = 0; i < Mathf.Min(parts.Length, vals.Length); i++)
        {
            vals[i] = float.Parse(parts[i]);
        }
        return new Vector3(vals[0], vals[1], vals[2]);
    }

    // 获取动画状态
    public static AnimationState GetAnimationState(Animation _ani, string _name)
    {
        return _ani[_name];
    }
    // 比较字符串版本
    public static int CompareVersion(string version1, string version2)
    {
        var parts1 = version1.Split(new char[] { '.' });
        var parts2 = version2.Split(new char[] { '.' });
        try
        {
            // Segments are compared as text and parsed only where they first differ: "1.2.10"
            // versus "1.2.9" gives 1. Segments like "01" and "1" differ as text but parse equal,
            // giving 0.
            for (int i = 0; i < Mathf.Min(parts1.Length, parts2.Length); i++)
            {
                if (parts1[i] != parts2[i])
                {
                    return int.Parse(parts1[i]) - int.Parse(parts2[i]);
                }
            }
            // With a common prefix, the version with more segments is larger: "1.2" versus "1.2.0"
            // gives -1.
            return parts1.Length - parts2.Length;
        }
        catch
        {
            // A differing segment that is not an integer makes int.Parse throw, so the whole
            // strings are compared ordinally instead.
            return string.CompareOrdinal(version1, version2);
        }
    }

    // 获取包版本号
    public static string GetPkgVersion(string version)
    {
        var parts = version.Split(new char[] { '.' });
        version = string.Empty;
        // Drops the last segment: "1.2.3" gives "1.2", and a single segment gives an empty string.
        for (int i=0; i<parts.Length-1; ++i) {
            version += parts[i] + ".";
        }
        return TrimEnd(version, ".");
    }

    // 是否为POT数
    public static bool IsPOT(float f, float p)
    {
        var value = Mathf.Log(f, p);
        // True only when the logarithm is exactly whole, as with 8 and 2.
        return value.Equals(Mathf.RoundToInt(value));
    }

    // 返回较大的POT数
    public static int ToLargerPOT(float f, float p)
    {
        // The exponent is rounded up, so 100 with base 2 gives log ≈6.64, then 7, then 128.
        var exp = Mathf.CeilToInt(Mathf.Log(f, p));
        return (int)Mathf.Pow(p, exp);
    }

    // 位与
    public static int BitAnd(int _value, int _andvalue)
    {
        return _value & _andvalue;
    }


    public static short MakeShort(int a, int b)
    {
        // b becomes the high byte and a the low byte: a=0x34 and b=0x12 give "1234", which is
        // 4660. Values of 0x8000 and above come out negative, and inputs wider than a byte add
        // digits and shift the bytes.
        return Convert.ToInt16(b.ToString("X2") + a.ToString("X2"), 16);
    }

}
