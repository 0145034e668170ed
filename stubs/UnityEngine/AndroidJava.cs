// Stand-in for the game engine's Java bridge (Unity's AndroidJavaObject and its kin). There is no Java
// here: a call goes by reflection to the stand-in device's class registered under that Java name
// (stubs/Android). A Java failure leaves a pending exception, and the call gives the default value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string _message) : base(_message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string _className, params object[] _args)
        {
            m_class = AndroidJNI.ClassFor(_className);
            m_object = Activator.CreateInstance(m_class, Unwrap(_args));
        }

        internal AndroidJavaObject(Type _class, object _object)
        {
            m_class = _class;
            m_object = _object;
        }

        public void Call(string _methodName, params object[] _args)
        {
            Invoke(_methodName, _args);
        }

        public T Call<T>(string _methodName, params object[] _args)
        {
            return Convert<T>(Invoke(_methodName, _args));
        }

        public void CallStatic(string _methodName, params object[] _args)
        {
            Invoke(_methodName, _args);
        }

        public T CallStatic<T>(string _methodName, params object[] _args)
        {
            return Convert<T>(Invoke(_methodName, _args));
        }

        public T GetStatic<T>(string _fieldName)
        {
            FieldInfo field = m_class.GetField(_fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                AndroidJNI.Throw("java.lang.NoSuchFieldError: " + _fieldName);
                return default(T);
            }

            return Convert<T>(field.GetValue(null));
        }

        /// <summary>
        /// Does nothing in this stub; in Unity, Dispose releases the object's Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        private object Invoke(string _methodName, object[] _args)
        {
            object[] args = Unwrap(_args);
            // Takes the first method matching by name and argument count alone, whereas Unity
            // matches the Java signature built from the argument types.
            MethodInfo method = m_class.GetMethods().FirstOrDefault(m => m.Name == _methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                AndroidJNI.Throw("java.lang.NoSuchMethodError: " + _methodName);
                return null;
            }

            try
            {
                return method.Invoke(method.IsStatic ? null : m_object, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (AndroidJavaException exception)
            {
                // The Java exception is left pending and null is returned, whereas in Unity the
                // call throws an AndroidJavaException.
                AndroidJNI.Throw(exception.Message);
                return null;
            }
        }

        private static object[] Unwrap(object[] _args)
        {
            return _args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_object : a).ToArray();
        }

        private static T Convert<T>(object _value)
        {
            if (_value != null && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_value.GetType(), _value);
            }

            return _value == null ? default(T) : (T)_value;
        }

        private Type m_class;
        private object m_object;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _className) : base(AndroidJNI.ClassFor(_className), null)
        {
        }
    }

    /// <summary>
    /// A C# implementation of a Java interface: Java calls its methods by name.
    /// </summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string _javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string _methodName, object[] _args)
        {
            // The called method's return value is dropped and null is returned, whereas Unity's
            // proxy hands that value back to Java.
            GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, _args);
            return null;
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string _name)
        {
            Type found;
            if (!Android.Device.s_classes.TryGetValue(_name.Replace('/', '.'), out found))
            {
                Throw("java.lang.NoClassDefFoundError: " + _name);
                return IntPtr.Zero;
            }

            return Handle(found);
        }

        public static IntPtr GetStaticFieldID(IntPtr _class, string _name, string _signature)
        {
            FieldInfo field = _class == IntPtr.Zero ? null : ((Type)s_handles[(int)_class - 1]).GetField(_name);
            if (field == null)
            {
                Throw("java.lang.NoSuchFieldError: " + _name);
                return IntPtr.Zero;
            }

            return Handle(field);
        }

        public static int GetStaticIntField(IntPtr _class, IntPtr _field)
        {
            return _field == IntPtr.Zero ? 0 : (int)((FieldInfo)s_handles[(int)_field - 1]).GetValue(null);
        }

        public static IntPtr ExceptionOccurred()
        {
            return s_pendingException == null ? IntPtr.Zero : new IntPtr(1);
        }

        public static void ExceptionClear()
        {
            s_pendingException = null;
        }

        /// <summary>
        /// Like the engine, an unknown class fails at once rather than leaving an exception pending.
        /// </summary>
        internal static Type ClassFor(string _className)
        {
            Type found;
            if (!Android.Device.s_classes.TryGetValue(_className, out found))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + _className);
            }

            return found;
        }

        internal static void Throw(string _exception)
        {
            Debug.Log("Java exception: " + _exception);
            s_pendingException = _exception;
        }

        private static IntPtr Handle(object _target)
        {
            s_handles.Add(_target);
            return new IntPtr(s_handles.Count);
        }

        private static string s_pendingException;
        private static List<object> s_handles = new List<object>();
    }
}
