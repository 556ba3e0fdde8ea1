// Stand-in for the UnityScript runtime, written from the scripts' calls.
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
}
