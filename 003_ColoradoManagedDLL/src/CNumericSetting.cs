/*
 * Pairs a string key with an int value through get and set methods; the key starts null and the
 * value 0, because the empty constructor assigns nothing.
 */
using System;

namespace ColoradoManagedDLL
{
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

        public void setKey(String key)
        {
            this.key = key;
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
