namespace EVDANO.Renrelia {
  using UnityEngine;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Reflection;

  /// <summary>
  /// Receives the platform plugin's messages on the plugin controller's object (UnitySendMessage
  /// to RENRELIAUnityPlugin.ObjectName). Every message is a Util.StringBuilder list:
  ///  - OnNativeCallback: callback interface name, method name, handle, then the method's arguments;
  ///    the callback registered under the handle is called with them and the handle released.
  ///  - OnNativeEvent: RENRELIAEventListener member name, method name, then the arguments; every
  ///    listener in that set is called.
  ///  - OnNativeState: logged in, member no, ticket, login type, state; written to CoreImpl.
  /// Arguments are read by the parameter types: numbers, bools and enums as numbers, strings with
  /// their length, DateTime as yyyyMMddHHmmss, byte[] as base64, RENRELIAResult as domain, code,
  /// detail code and message, objects of the plugin as their native handle, lists and dictionaries
  /// as a count and then the entries, other data objects as a count of name and value pairs.
  /// </summary>
  public class RENRELIACallbackManager : MonoBehaviour {

    void OnNativeCallback (string message) {
      string cbName = Util.StringBuilder.GetStringValue (ref message);
      string methodName = Util.StringBuilder.GetStringValue (ref message);
      int handle = Util.StringBuilder.GetIntValue (ref message);
      object callback = RENRELIACallbackHandler.GetCallback (handle);
      // The handle is released before the call, so a callback that throws does not leak it.
      RENRELIACallbackHandler.UnregisterCallback (handle);
      if (callback == null) {
        RENRELIALog.Warn (string.Format ("No callback for handle {0} ({1}.{2})", handle, cbName, methodName));
        return;
      }
      MethodInfo method = FindMethod (callback, cbName, methodName);
      if (method == null) {
        RENRELIALog.Error (string.Format ("Callback {0} has no {1}.{2}", callback.GetType ().Name, cbName, methodName));
        return;
      }
      Call (callback, method, message);
    }

    void OnNativeEvent (string message) {
      string setName = Util.StringBuilder.GetStringValue (ref message);
      string methodName = Util.StringBuilder.GetStringValue (ref message);
      FieldInfo field = typeof(RENRELIAEventListener).GetField (setName);
      if (field == null) {
        RENRELIALog.Error ("Unknown listener set " + setName);
        return;
      }
      Type listenerType = field.FieldType.GetGenericArguments () [0];
      MethodInfo method = listenerType.GetMethod (methodName);
      // Copied first: a listener may remove itself while the set is being walked.
      List<object> listeners = new List<object> ();
      foreach (object listener in (IEnumerable)field.GetValue (null)) {
        listeners.Add (listener);
      }
      foreach (object listener in listeners) {
        Call (listener, method, message);
      }
    }

    void OnNativeState (string message) {
      CoreImpl core = CoreImpl.Instance;
      core.IsLoggedIn = Util.StringBuilder.GetBoolValue (ref message);
      core.MemberNo = Util.StringBuilder.GetLongValue (ref message);
      core.Ticket = Util.StringBuilder.GetStringValue (ref message);
      core.LoginType = (RENRELIACore.RENRELIALoginType)Util.StringBuilder.GetIntValue (ref message);
      core.State = (RENRELIACore.RENRELIAState)Util.StringBuilder.GetIntValue (ref message);
    }

    static MethodInfo FindMethod (object callback, string cbName, string methodName) {
      Delegate d = callback as Delegate;
      if (d != null) {
        return d.GetType ().GetMethod ("Invoke");
      }
      foreach (Type itf in callback.GetType ().GetInterfaces ()) {
        if (itf.Name == cbName && itf.GetMethod (methodName) != null) {
          return itf.GetMethod (methodName);
        }
      }
      return null;
    }

    static void Call (object target, MethodInfo method, string message) {
      ParameterInfo[] parameters = method.GetParameters ();
      object[] args = new object[parameters.Length];
      for (int i = 0; i < parameters.Length; i++) {
        args [i] = Read (ref message, parameters [i].ParameterType);
      }
      method.Invoke (target, args);
    }

    /// <summary>Reads one value of the given type from the front of the message.</summary>
    public static object Read (ref string source, Type type) {
      if (type == typeof(int)) return Util.StringBuilder.GetIntValue (ref source);
      if (type == typeof(long)) return Util.StringBuilder.GetLongValue (ref source);
      if (type == typeof(double)) return Util.StringBuilder.GetDoubleValue (ref source);
      if (type == typeof(bool)) return Util.StringBuilder.GetBoolValue (ref source);
      if (type == typeof(string)) return Util.GetSystemString (Util.StringBuilder.GetStringValue (ref source));
      if (type.IsEnum) return Enum.ToObject (type, Util.StringBuilder.GetIntValue (ref source));
      if (type == typeof(DateTime)) {
        return DateTime.ParseExact (Util.StringBuilder.GetStringValue (ref source), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
      }
      if (type == typeof(byte[])) return Convert.FromBase64String (Util.StringBuilder.GetStringValue (ref source));
      if (type == typeof(RENRELIAResult)) {
        string domain = Util.StringBuilder.GetStringValue (ref source);
        int code = Util.StringBuilder.GetIntValue (ref source);
        int detailCode = Util.StringBuilder.GetIntValue (ref source);
        return new RENRELIAResult (domain, code, detailCode, Util.StringBuilder.GetStringValue (ref source));
      }
      if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>)) {
        IList list = (IList)Activator.CreateInstance (type);
        int count = Util.StringBuilder.GetIntValue (ref source);
        for (int i = 0; i < count; i++) {
          list.Add (Read (ref source, type.GetGenericArguments () [0]));
        }
        return list;
      }
      if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(Dictionary<,>)) {
        IDictionary dic = (IDictionary)Activator.CreateInstance (type);
        Type[] kv = type.GetGenericArguments ();
        int count = Util.StringBuilder.GetIntValue (ref source);
        for (int i = 0; i < count; i++) {
          object key = Read (ref source, kv [0]);
          dic [key] = Read (ref source, kv [1]);
        }
        return dic;
      }
      // Objects that live in the plugin are handed over by their native handle.
      ConstructorInfo byHandle = type.GetConstructor (new Type[] { typeof(int) });
      if (byHandle != null) {
        int handle = Util.StringBuilder.GetIntValue (ref source);
        return handle < 0 ? null : byHandle.Invoke (new object[] { handle });
      }
      return ReadData (ref source, type);
    }

    /// <summary>
    /// Data objects are filled member by member, by the member's name: a constructor parameter,
    /// a property or a field.
    /// </summary>
    static object ReadData (ref string source, Type type) {
      int count = Util.StringBuilder.GetIntValue (ref source);
      if (count < 0) return null;
      ConstructorInfo ctor = type.GetConstructors () [0];
      foreach (ConstructorInfo c in type.GetConstructors ()) {
        if (c.GetParameters ().Length > ctor.GetParameters ().Length) ctor = c;
      }
      ParameterInfo[] parameters = ctor.GetParameters ();
      object[] args = new object[parameters.Length];
      List<KeyValuePair<MemberInfo, object>> members = new List<KeyValuePair<MemberInfo, object>> ();
      for (int i = 0; i < count; i++) {
        string name = Util.StringBuilder.GetStringValue (ref source);
        ParameterInfo parameter = Array.Find (parameters, p => p.Name == name);
        PropertyInfo property = type.GetProperty (name);
        FieldInfo field = type.GetField (name);
        if (parameter != null) {
          args [parameter.Position] = Read (ref source, parameter.ParameterType);
        } else if (property != null) {
          members.Add (new KeyValuePair<MemberInfo, object> (property, Read (ref source, property.PropertyType)));
        } else if (field != null) {
          members.Add (new KeyValuePair<MemberInfo, object> (field, Read (ref source, field.FieldType)));
        } else {
          throw new ArgumentException (string.Format ("{0} has no member {1}", type.Name, name));
        }
      }
      object data = ctor.Invoke (args);
      foreach (KeyValuePair<MemberInfo, object> member in members) {
        if (member.Key is PropertyInfo) {
          ((PropertyInfo)member.Key).SetValue (data, member.Value, null);
        } else {
          ((FieldInfo)member.Key).SetValue (data, member.Value);
        }
      }
      return data;
    }
  }
}
