/*
 * Stores argument values by string key in one private dictionary, so a caller can set them loosely
 * typed and read them back with a type check on the way out.
 */
using System.Collections.Generic;

namespace Valmebex.Logger.DeltaSeries
{
    public class CommandSourceArgs
    {
        private Dictionary<string, object> m_Args = new Dictionary<string, object>();

        public void SetObject(string key, object value)
        {
            // Setting a key that is already present overwrites the earlier value instead of
            // throwing as Add would.
            if (!m_Args.ContainsKey(key))
            {
                m_Args.Add(key, value);
            }
            else
            {
                m_Args[key] = value;
            }
        }

        public object GetObject<T>(string key)
        {
            if (m_Args.ContainsKey(key))
            {
                // A missing key and a stored value of another type both fall through to
                // default(T), boxed as object: null for reference types, 0 for int.
                if (m_Args[key] is T)
                {
                    return (T)m_Args[key];
                }
            }

            return default(T);
        }

        #region Unused

        private void SetString(string key, string value)
        {
            SetObject(key, value);
        }

        private void SetBool(string key, bool value)
        {
            SetObject(key, value);
        }

        private void SetInteger(string key, int value)
        {
            SetObject(key, value);
        }

        #endregion
    }
}
