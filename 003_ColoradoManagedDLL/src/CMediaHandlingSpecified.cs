/*
 * Holds two lists of settings for media handling, discrete ones with string values and numeric
 * ones with int values, both created empty by the constructor.
 */
using System.Collections.Generic;

namespace ColoradoManagedDLL
{
    public class CMediaHandlingSpecified
    {
        protected List<CDiscreteSetting> discreteSetting;
        protected List<CNumericSetting> numericSetting;
      
        public CMediaHandlingSpecified()
        {
            this.discreteSetting = new List<CDiscreteSetting>();
            this.numericSetting = new List<CNumericSetting>();
        }

        /// <summary>
        /// Recreates an empty list if a subclass has set the field to null, then returns the stored
        /// list itself, so adding to the result changes this object.
        /// </summary>
        public List<CDiscreteSetting> getDiscreteSetting()
        {
            if (discreteSetting == null)
            {
                this.discreteSetting = new List<CDiscreteSetting>();
            }
            return this.discreteSetting;
        }

        /// <summary>
        /// Works like getDiscreteSetting, for the numeric list.
        /// </summary>
        public List<CNumericSetting> getNumericSetting()
        {
            if (numericSetting == null)
            {
                this.numericSetting = new List<CNumericSetting>();
            }
            return this.numericSetting;
        }
    }
}
