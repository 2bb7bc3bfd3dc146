using System;
using System.Text;

namespace LORVEBEX.Classes
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class TParameter : TObject
    {                
        private object FValue;
        /// <summary>
        /// 
        /// </summary>
        public virtual object Value
        {
            get { return FValue; }
            set { FValue = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aSplitter"></param>
        public virtual void Import(string aSource, string aSplitter)
        {
            // Splits at the first splitter; e.g. "a=b=c" gives name "a" and value "b=c".
            int FIndex = aSource.IndexOf(aSplitter);
            // A leading splitter such as "=x" gives an empty name with the value "x".
            if (FIndex >= 0)
            {
                Name = aSource.Substring(0, FIndex);
                Value = aSource.Substring(FIndex + aSplitter.Length);
            }
            else
            {
                Name = aSource;
                Value = "";            
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        public void Import(string aSource)
        {
            Import(aSource, "=");
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSplitter"></param>
        /// <param name="aCandled"></param>
        /// <returns></returns>
        public string Export(string aSplitter, bool aCandled)
        {
            // Unnamed parameters export as empty text, which the collection export skips.
            if (String.IsNullOrEmpty(Name))
                return "";

            // A value of any type is written as its text. Quotes inside the value are not escaped.
            if (aCandled)
                return String.Format("{0}{1}\"{2}\"", Name, aSplitter, Value);
            else
                return String.Format("{0}{1}{2}", Name, aSplitter, Value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string Export()
        {
            return Export("=", false);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class TParameters : TCollection
    {
        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        public TParameters() : 
            base(typeof(TParameter))
        {
        }        

        #endregion

        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public TParameter AddParameter(string aName, object aValue)
        {
            // Add creates the item through the collection's item type, so the cast gets a
            // TParameter.
            TParameter FResult = Add() as TParameter;

            FResult.Name = aName;
            FResult.Value = aValue;
            return FResult;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aResult"></param>
        /// <returns></returns>
        public bool GetValueByName(string aName, ref object aResult)
        {
            TParameter FParameter = ObjectByName(aName) as TParameter;
            if (FParameter != null)
            {
                aResult = FParameter.Value;
                return true;
            }
            else
                return false;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aDefault"></param>
        /// <returns></returns>
        public object GetValueByNameOrDefault(string aName, object aDefault)
        {
            Object FValue = null;

            // True with a null value is still a hit; the default is used only when the name is
            // missing.
            if (GetValueByName(aName, ref FValue))
                return FValue;
            else
                return aDefault;            
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <returns></returns>
        public object GetValueByName(string aName)
        {
            return GetValueByNameOrDefault(aName, null);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        /// <param name="aAddIfNotExists"></param>
        public void SetValueByName(string aName, object aValue, bool aAddIfNotExists)
        {
            TParameter FParameter = ObjectByName(aName) as TParameter;

            if (FParameter != null)
                FParameter.Value = aValue;
            else
                if (aAddIfNotExists) AddParameter(aName, aValue);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        public void SetValueByName(string aName, object aValue)
        {
            SetValueByName(aName, aValue, true);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        public string GetNameByIndex(int aIndex)
        {
            return (this[aIndex] as TParameter).Name;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        public string GetValueAsString(int aIndex)
        {
            // A value of another type gives its text.
            return (this[aIndex] as TParameter).Value?.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aName"></param>
        /// <returns></returns>
        public string GetValueAsString(string aName)
        {
            return GetValueByNameOrDefault(aName, "")?.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aItemSplitter"></param>
        /// <param name="aValueSplitter"></param>
        public void Import(string aSource, char aItemSplitter, char aValueSplitter)
        {
            int Index;
            string[] FList;

            // Replaces current contents; an empty source still yields one parameter with an empty
            // name.
            Clear();
            // Neither splitter can appear inside names or values; there is no escaping.
            FList = aSource.Split(aItemSplitter);
            for (Index = 0; Index < FList.Length; Index++)
                (Add() as TParameter).Import(FList[Index], aValueSplitter.ToString());
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        public void Import(string aSource)
        {
            // Default format is name:value items joined by '#', e.g. "a:1#b:2".
            Import(aSource, '#', ':');
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItemSplitter"></param>
        /// <param name="aValueSplitter"></param>
        /// <returns></returns>
        public string Export(string aItemSplitter, string aValueSplitter)
        {
            int Index;
            string FValue;
            StringBuilder Result = new StringBuilder();
            
            for (Index = 0; Index < Count; Index++)
            {
                FValue = (this[Index] as TParameter).Export(aValueSplitter, false);
                if (!String.IsNullOrEmpty(FValue))
                {
                    // Separator goes only between exported items, so skipped unnamed ones leave no
                    // doubled separators.
                    if (Result.Length > 0)
                        Result.Append(aItemSplitter);
                    Result.Append(FValue);
                }
            }

            return Result.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string Export()
        {
            return Export("#", ":");
        }

        #endregion
    }
}
