/*
 * Reflection helpers that create objects through a parameterless constructor and that read or
 * write fields, properties and static members by name. The setters share one conversion rule: a
 * null value or a value of the exact member type is stored as is, enum members get the value's
 * text parsed, and other targets go through Convert.ChangeType. Lookups that find nothing log a
 * warning and then return null or do nothing, so callers must check results rather than expect
 * exceptions.
 */
using System.Reflection;
using System;
using UnityEngine;

public static class ObjectExtention {
    /// <summary>
    ///  오브젝트 생성하고 반환. 
    /// </summary>
    public static object InstantiateObject(this Type objectType) {
        // Interfaces and abstract types cannot be constructed and value types are rejected as
        // well, so a null result covers all three cases.
        if (objectType.IsInterface || objectType.IsAbstract || objectType.IsValueType) {
            return null;
        }

        // Only a public parameterless constructor is looked up, so a type with only parameterized
        // or non-public constructors yields null.
        ConstructorInfo constructorInfo = objectType.GetConstructor(Type.EmptyTypes);
        if (null == constructorInfo) {
            return null;
        }

        object instance = null;
        try {
            instance = constructorInfo.Invoke(null);
        } catch (TargetInvocationException tie) {
            Debug.LogError(tie.ToString());
            return null;
        }

        return instance;
    }
    

    /// <summary>
    ///  해당 이벤트의 MethodInfo를 얻는다.
    /// </summary>
    public static MethodInfo GetStaticEventHandlerTypeMethod(this Type type, string eventName, BindingFlags bindingAttr = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public) {
        EventInfo eventInfo = type.GetEvent(eventName, bindingAttr);
        if (null == eventInfo) { 
            Debug.LogWarning("### Not defined eventInfo : " + eventName);
            return null;
        }

        // Every delegate type declares an Invoke method matching its signature, so this gives the
        // parameters and return type a handler for the event must have.
        MethodInfo methodInfo = eventInfo.EventHandlerType.GetMethod("Invoke");
        if (null == methodInfo) {
            Debug.LogWarning("### Not defined methodInfo - Invoke: " + eventName);
            return null;
        }

        return methodInfo;
    }

    /// <summary>
    ///  static 등록된 값을 얻는다.
    /// </summary>
    public static object GetStaticEventValue(this Type type, string eventName, BindingFlags bindingAttr = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public) {

        // This looks up a field, not the event, and passes null as the instance, so it only reads
        // static fields with that name.
        FieldInfo fieldInfo = type.GetField(eventName, bindingAttr);
        if (null == fieldInfo) { 
            Debug.LogWarning("### Not defined fieldInfo : " + eventName);
            return null;
        }
        object value = fieldInfo.GetValue(null);

        if (null == value) { return null; }

        return value;
    }

    /// <summary>
    ///  static 등록된 값을 설정한다.
    /// </summary>
    public static void SetStaticEventValue(this Type type, string eventName, object value, BindingFlags bindingAttr = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public) {
        FieldInfo fieldInfo = type.GetField(eventName, bindingAttr);
        if (null == fieldInfo) {
            Debug.LogWarning("### Not defined fieldInfo : " + eventName);
            return;
        }
        // No conversion is done here, so the value must already be assignable to the field's type
        // or SetValue throws.
        fieldInfo.SetValue(null, value);
    }
    
    /// <summary>
    ///  멤버 유무
    /// </summary>
    public static bool HasField(this object self, string memberName) {
        return self.HasField(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>
    ///  멤버 유무
    /// </summary>
    public static bool HasField(this object self, string memberName, BindingFlags bindingAttr) {
        // Only the runtime type's own lookup is used, so private fields declared in a base class
        // are not found with these flags.
        return self.GetType().GetField(memberName, bindingAttr) != null;
    }
    
    /// <summary>
    ///  멤버 변수에 값 설정.
    /// </summary>
    public static void SetFieldValue(this object self, string memberName, object value) {
        self.SetFieldValue(memberName, value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>
    ///  멤버 변수에 값 설정.
    /// </summary>
    public static void SetFieldValue(this object self, string memberName, object value, BindingFlags bindingAttr) {
        FieldInfo fieldInfo = self.GetType().GetField(memberName, bindingAttr);
        if (null == fieldInfo) {
            Debug.LogWarning("### Not defined fieldInfo : " + memberName);
            return;
        }
        // Example: a float field given the int 3 takes the ChangeType branch and stores 3.0f,
        // while an enum field given the int 1 is parsed from the text "1" into the member with
        // value 1.
        if (null == value || fieldInfo.FieldType == value.GetType()) {
            fieldInfo.SetValue(self, value);
        }
        else if (false == fieldInfo.FieldType.IsEnum) {
            // ChangeType needs the value to implement IConvertible, so other objects or
            // out-of-range numbers throw here instead of being logged.
            fieldInfo.SetValue(self, System.Convert.ChangeType(value, Type.GetTypeCode(fieldInfo.FieldType)));
        } else {
            fieldInfo.SetValue(self, System.Enum.Parse(fieldInfo.FieldType, value.ToString()));
        }
        
    }


    /// <summary>
    ///  프로퍼티 유무를 판단.
    /// </summary>
    public static bool HasProperty(this object self, string memberName) {
        return self.HasProperty(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>
    ///  프로퍼티 유무를 판단.
    /// </summary>
    public static bool HasProperty(this object self, string memberName, BindingFlags bindingAttr) {
        return null != self.GetType().GetProperty(memberName, bindingAttr);
    }

    /// <summary>
    ///  프로퍼티에 값 설정
    /// </summary>
    public static void SetPropValue(this object self, string memberName, object value) {
        self.SetPropValue(memberName, value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>
    ///  프로퍼티에 값 설정
    /// </summary>
    public static void SetPropValue(this object self, string memberName, object value, BindingFlags bindingAttr) {
        PropertyInfo propertyInfo = self.GetType().GetProperty(memberName, bindingAttr);
        if (null == propertyInfo) {
            Debug.LogWarning("### Not defined propertyInfo : " + memberName);
            return;
        }
        // Same conversion order as SetFieldValue; a property without a setter makes SetValue
        // throw.
        if (null == value || propertyInfo.PropertyType == value.GetType()) {
            propertyInfo.SetValue(self, value, null);
        }
        else if (false == propertyInfo.PropertyType.IsEnum) {
            propertyInfo.SetValue(self, System.Convert.ChangeType(value, Type.GetTypeCode(propertyInfo.PropertyType)), null);
        }
        else {
            propertyInfo.SetValue(self, System.Enum.Parse(propertyInfo.PropertyType, value.ToString()), null);
        }
    }
    
    /// <summary>
    ///  프로퍼티 값을 얻는다.
    /// </summary>
    public static object GetPropValue(this object self, string memberName) {
        // Unlike the other lookups this uses the default binding, so only public properties are
        // found, and a missing one returns null without a warning.
        PropertyInfo propertyInfo = self.GetType().GetProperty(memberName);
        if(null == propertyInfo) { return null; }

        return propertyInfo.GetValue(self, null);
    }
    
    /// <summary>
    ///  멤버 변수의 값을 얻는다.
    /// </summary>
    public static object GetFieldValue(this object self, string memberName, BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) {
        // A null result can mean a missing field or a field holding null; HasField tells the two
        // apart.
        FieldInfo fieldInfo = self.GetType().GetField(memberName, bindingAttr);
        if (null == fieldInfo) { return null; }

        return fieldInfo.GetValue(self);
    }

    
    public static string DumpString(this object self, int maxDepth, int maxCount = int.MaxValue, bool ignoreNull = false) {
        return string.Empty;
    }

    public static string DumpString(this object self, MemberTypes memberTypes = MemberTypes.Field | MemberTypes.Property,
                                    BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public,
                                    int maxDepth = int.MaxValue, int maxCount = int.MaxValue, bool ignoreNull = false) {

        return string.Empty;
    }
}
