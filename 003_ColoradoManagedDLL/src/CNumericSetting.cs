using System;

namespace ColoradoManagedDLL
{
    /// <summary>
    /// Key/value pair with integer value; the value defaults to 0 when never set.
    /// </summary>
    public class CNumericSetting
    {
        protected string key;
        protected int value;

        public CNumericSetting()
        {
           
        }

        public String getKey()
        {
            return key;
        }

        /// <summary>
        /// The parameter is named value but sets the key.
        /// </summary>
        public void setKey(String value)
        {
            this.key = value;
        }

        public int getValue()
        {
            return this.value;
        }

        public void setValue(int value)
        {
            this.value = value;
        }
    }
}
