// Stand-in for the Unity engine's JNI bridge (UnityEngine is not rebuilt here; there is no Java
// VM). Class names resolve to the C# type of the same path ("a/b/C" is a.b.C), fields and methods
// by name and JNI signature, and the jvalue arguments are converted by that signature. An unknown
// name gives IntPtr.Zero, as JNI does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct jvalue
    {
        public IntPtr l;
        public int i;
        public float f;
    }

    public static class AndroidJNI
    {
        /// <summary>Every reference handed out; a handle is its index, 0 being null.</summary>
        internal static List<object> refs = new List<object> { null };

        static IntPtr Ref(object o)
        {
            if (o == null) return IntPtr.Zero;
            refs.Add(o);
            return (IntPtr)(refs.Count - 1);
        }

        static object Deref(IntPtr handle) { return refs[(int)handle]; }

        static string Signature(Type type)
        {
            if (type == typeof(void)) return "V";
            if (type == typeof(bool)) return "Z";
            if (type == typeof(int)) return "I";
            if (type == typeof(float)) return "F";
            if (type == typeof(string)) return "Ljava/lang/String;";
            return "L" + type.FullName.Replace('.', '/') + ";";
        }

        static string Signature(MethodInfo method)
        {
            string s = "(";
            foreach (ParameterInfo p in method.GetParameters()) s += Signature(p.ParameterType);
            return s + ")" + Signature(method.ReturnType);
        }

        public static IntPtr FindClass(string name) { return Ref(Type.GetType(name.Replace('/', '.'))); }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            FieldInfo field = ((Type)Deref(clazz)).GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && Signature(field.FieldType) == sig ? Ref(field) : IntPtr.Zero;
        }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID) { return Ref(((FieldInfo)Deref(fieldID)).GetValue(null)); }

        public static IntPtr NewGlobalRef(IntPtr obj) { return Ref(Deref(obj)); }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            foreach (MethodInfo method in ((Type)Deref(clazz)).GetMethods())
            {
                if (method.Name == name && Signature(method) == sig) return Ref(method);
            }
            return IntPtr.Zero;
        }

        public static IntPtr NewStringUTF(string bytes) { return Ref(bytes); }

        public static void DeleteLocalRef(IntPtr obj) { refs[(int)obj] = null; }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { Call(obj, methodID, args); }

        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (bool)Call(obj, methodID, args); }

        static object Call(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            MethodInfo method = (MethodInfo)Deref(methodID);
            ParameterInfo[] ps = method.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                string sig = Signature(ps[i].ParameterType);
                values[i] = sig == "I" ? args[i].i : sig == "F" ? (object)args[i].f : Deref(args[i].l);
            }
            return method.Invoke(Deref(obj), values);
        }
    }
}
