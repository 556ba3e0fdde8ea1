// Stand-in for the Boo runtime, written from the scripts' calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>A bool's value; false for null.</summary>
        public static bool ToBool(object value)
        {
            return value != null && (bool) value;
        }
    }
}
