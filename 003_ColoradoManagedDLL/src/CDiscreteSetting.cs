/*
 * Holds one string key with a string value through plain get and set methods; both stay null until
 * set, because the empty constructor assigns nothing.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CDiscreteSetting
    {
        protected string key;
        protected string value;

        public CDiscreteSetting()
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

        public String getValue()
        {
            return this.value;
        }

        public void setValue(String value)
        {
            this.value = value;
        }
    }
}
