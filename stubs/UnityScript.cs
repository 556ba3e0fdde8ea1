// Stand-in for the UnityScript runtime, written from the scripts' calls.
using System;

namespace UnityScript.Lang
{
    public class Array
    {
        object[] items = new object[0];

        /// <summary>Setting past the end grows it; reading outside it gives null.</summary>
        public object this[int index]
        {
            get { return index >= 0 && index < items.Length ? items[index] : null; }
            set
            {
                if (index >= items.Length)
                    System.Array.Resize(ref items, index + 1);
                items[index] = value;
            }
        }
    }

    public static class UnityRuntimeServices
    {
        /// <summary>Calls the public static method whose parameters fit the arguments' runtime types.</summary>
        public static object Invoke(Type target, string name, object[] args, Type scriptBaseType)
        {
            Type[] types = System.Array.ConvertAll(args, argument => argument.GetType());
            return target.GetMethod(name, types).Invoke(null, args);
        }
    }
}
